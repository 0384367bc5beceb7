/*
 * Declares the dual COM interface for Edge in IE mode, with the same members as the Edge interface
 * except the two edition flags and SetPath. Without SetPath no startup option can be passed
 * through it, and ExsistDelete becomes the last member. Elements are addressed by XPath strings;
 * values return directly or are written into caller memory through IntPtr arguments.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DorbeFen
{
	/// <summary>
	/// EdgeDriverの操作クラス
	/// </summary>
	[ComVisibleAttribute(true),
	InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
	public interface IEvbefenRoboEdgeIEModeDriver
	{
		[DescriptionAttribute("xpath取得方法をid使用に設定します")]
		void SetUseID();

		[DescriptionAttribute("xpath取得方法をid不使用設定します")]
		void SetStruct();

		/// <summary>
		/// Takes no arguments, and this interface has no SetPath, so nothing here supplies startup
		/// options.
		/// </summary>
		[DescriptionAttribute("ブラウザの設定を行います")]
		bool SetWebBrowser();

		[DescriptionAttribute("指定したURLへ画面遷移")]
		bool Navigate(System.String url);

		/// <summary>
		/// searchType is a String though its values are digits, so an XPath lookup passes the text
		/// "5" rather than the number.
		/// </summary>
		[DescriptionAttribute("エレメント取得 searchType 1:Id 2:Name 3:Css 4:TagName 5:XPath")]
		bool FindElement(System.String searchType, System.String searchKey, IntPtr p_searchData);

		[DescriptionAttribute("エレメントのメニューを表示")]
		bool ElementMenu(System.String xPath);

		[DescriptionAttribute("座標からエレメント取得")]
		bool FindElementFromPoint(System.Int32 x, System.Int32 y, IntPtr p_searchData);

		[DescriptionAttribute("リストの値一覧取得")]
		System.String GetSelectCollection(System.String XPath);

		/// <summary>
		/// The memory behind p_pointData belongs to the caller and must stay valid during the call.
		/// </summary>
		[DescriptionAttribute("スクロール位置を取得")]
		bool GetScrollPosition(IntPtr p_pointData);

		[DescriptionAttribute("新規タブをオープンし、指定されたURLへ遷移します")]
		bool TabOpen(System.String URL);

		[DescriptionAttribute("現在のタブをとじます")]
		bool TabClose();

		[DescriptionAttribute("指定されたタブに切り替えます")]
		bool SwithTab(System.String tab);

		[DescriptionAttribute("現在のタブを取得します")]
		System.String GetCurrentTab();

		[DescriptionAttribute("XPATHで指定されたエレメントにフォーカスを設定します")]
		bool SetFocus(System.String xPath);

		/// <summary>
		/// The bool here is the focus state itself rather than a success flag.
		/// </summary>
		[DescriptionAttribute("XPATHで指定されたエレメントのフォーカス有無を取得します")]
		bool GetFocus(System.String xPath);

		[DescriptionAttribute("現在開いているウィンドウのURLを返します")]
		System.String GetURL();

		[DescriptionAttribute("XPATHで指定されたフレームに切り替えます")]
		bool SwitchFrame(System.String xPath);

		[DescriptionAttribute("フレームを解除します")]
		void ReleaseFrame();

		[DescriptionAttribute("XPATHで指定されたエレメントをクリックします")]
		bool Click(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたエレメントに値を設定します")]
		bool EditSetValue(System.String xPath, System.String value);

		[DescriptionAttribute("XPATHで指定されたエレメントの値を取得します")]
		System.String EditGetValue(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたチェックボックスのON/OFFを設定します")]
		bool CheckboxSetValue(System.String xPath, bool isChecked);

		[DescriptionAttribute("XPATHで指定されたチェックボックスのON/OFFを取得します")]
		bool CheckboxGetValue(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたセレクトボックスの値を設定します")]
		bool ListSetValueByValue(System.String xPath, System.String value);

		[DescriptionAttribute("XPATHで指定されたセレクトボックスの値を設定します")]
		bool ListSetValueByIndex(System.String xPath, System.Int32 index);

		[DescriptionAttribute("XPATHで指定されたセレクトボックスの選択された値を取得します")]
		System.String ListGetSelectedValue(System.String xPath);

		/// <summary>
		/// Returns an Int32 index that pairs with ListSetValueByIndex for reading and restoring a
		/// selection.
		/// </summary>
		[DescriptionAttribute("XPATHで指定されたセレクトボックスの選択されたインデックスを取得します")]
		System.Int32 ListGetSelectedIndex(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたエレメントの横スクロール位置を取得します")]
		System.Int32 ElementGetScrollLeft(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたエレメントの縦スクロール位置を取得します")]
		System.Int32 ElementGetScrollTop(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたエレメントの横スクロール幅を取得します")]
		System.Int32 ElementGetScrollWidth(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたエレメントの縦スクロール幅を取得します")]
		System.Int32 ElementGetScrollHeight(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたエレメントに対して指定されたx座標まで横スクロールします")]
		bool ElementSetScrollLeft(System.String xPath, System.Int32 x);

		[DescriptionAttribute("XPATHで指定されたエレメントに対して指定されたy座標まで縦スクロールします")]
		bool ElementSetScrollTop(System.String xPath, System.Int32 y);

		/// <summary>
		/// The result is the display state itself rather than a success flag.
		/// </summary>
		[DescriptionAttribute("XPATHで指定されたエレメントの画面内での表示有無を取得します")]
		bool ElementIsDisplay(System.String xPath);

		[DescriptionAttribute("終了")]
		void Quit();

		[DescriptionAttribute("XPATHで指定されたTABLE要素の解析を行います。")]
		bool GetTableData(System.String xPath, IntPtr BrowserTableRect, IntPtr BrowserActionList);

		[DescriptionAttribute("XPATHで指定された要素IWebElementを取得します。")]
		bool XpathToElement(System.String xPath, IntPtr p_searchData);

		[DescriptionAttribute("Javascriptを実行します。")]
		bool ExecuteJavascript(string script, IntPtr result);

		/// <summary>
		/// Last member; new ones go after it so existing slots keep their positions.
		/// </summary>
		[DescriptionAttribute("要素の有無を判定します。")]
		bool ExsistDelete(System.String searchType, System.String searchKey);
	}
}
