/*
 * Declares the COM-visible value types that the browser driver interfaces exchange with COM
 * callers: a cell-mode enumeration and structures for table, element, point, script-result and
 * cell-status data. WebElement and CellStatus use sequential Unicode layout with BSTR and
 * VARIANT_BOOL marshalling, so their unmanaged shape is fixed by these attributes.
 */
using System;
using System.Runtime.InteropServices;

namespace DorbeFen
{
	//COM連携用
	/// <summary>
	/// セルの種類
	/// </summary>
	[ComVisible(true)]
	public enum BROWSER_DOM_CELLMODE
	{
		BROWSER_CELLMODE_STATIC = 0,
		BROWSER_CELLMODE_EDIT = 1,
		BROWSER_CELLMODE_CHECK = 2,
		BROWSER_CELLMODE_LIST = 3
	}

	/// <summary>
	/// テーブルの情報構造体
	/// </summary>
	[ComVisible(true)]
	public struct TBrowserTableRectRecord
	{
		public int TopRow;
	}

	/// <summary>
	/// Webエレメントの情報構造体
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(true)]
	public struct WebElement
	{
		/// <summary>
		/// Marshalled as VARIANT_BOOL, a two-byte value where true is -1, as COM automation callers
		/// expect.
		/// </summary>
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool Enabled;

		[MarshalAs(UnmanagedType.VariantBool)]
		public bool Selected;

		[MarshalAs(UnmanagedType.VariantBool)]
		public bool Displayed;
		
		public System.Int32 LocationX;

		public System.Int32 LocationY;

		public System.Int32 Width;

		public System.Int32 Height;

		/// <summary>
		/// Each BSTR field is marshalled as a separately allocated string pointer, not inline text.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)]
		public string TagName;

		[MarshalAs(UnmanagedType.BStr)]
		public string Text;

		[MarshalAs(UnmanagedType.BStr)]
		public string XPath;

		[MarshalAs(UnmanagedType.BStr)]
		public string TypeStr;
	}

	/// <summary>
	/// 位置構造体
	/// </summary>
	[ComVisible(true)]
	public struct Point
	{
		public System.Int32 x;
		public System.Int32 y;
	}

	/// <summary>
	/// 結果構造体
	/// </summary>
	[ComVisible(true)]
	public struct ScriptResult
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string Value;
	}

	/// <summary>
	/// セル情報構造体
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	[ComVisible(true)]
	public struct CellStatus
	{
		/// <summary>
		/// Stored inline as exactly 100 ints, so the unmanaged struct size does not depend on how
		/// many cells are used.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
		public int[] CellType;

		/// <summary>
		/// An inline block of 100 BSTR pointers.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100, ArraySubType = UnmanagedType.BStr)]
		public string[] Title;
	}

}
