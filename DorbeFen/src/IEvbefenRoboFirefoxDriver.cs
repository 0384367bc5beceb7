/*
 * Declares a narrower dual COM interface for driving Firefox: browser setup, navigation, tabs,
 * frames, element lookup and form controls, ending with Quit. It lacks the XPath-mode switches,
 * GetFocus, per-element scrolling, table parsing, XpathToElement, JavaScript execution, the
 * existence check and SetPath found in the Chrome and Edge interfaces, so a client written against
 * those can't call them here. Member order also differs from those interfaces, so its vtable slots
 * don't line up with theirs.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DorbeFen
{
	/// <summary>
	/// Firefoxブラウザの操作を行う
	/// </summary>
	[ComVisibleAttribute(true), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
	public interface IEvbefenRoboFirefoxDriver
	{
		[DescriptionAttribute("ブラウザの設定を行います")]
		bool SetWebBrowser();

		[DescriptionAttribute("指定したURLへ画面遷移")]
		bool Navigate(System.String url);

		/// <summary>
		/// Uses the same digit-as-text searchType scheme as the other browser interfaces, with no
		/// SetUseID or SetStruct to switch how XPaths are built.
		/// </summary>
		[DescriptionAttribute("エレメント取得 searchType 1:Id 2:Name 3:Css 4:TagName 5:XPath")]
		bool FindElement(System.String searchType, System.String searchKey, IntPtr p_searchData);

		[DescriptionAttribute("エレメントのメニューを表示")]
		bool ElementMenu(System.String xPath);

		[DescriptionAttribute("座標からエレメント取得")]
		bool FindElementFromPoint(System.Int32 x, System.Int32 y, IntPtr p_searchData);

		[DescriptionAttribute("リストの値一覧取得")]
		System.String GetSelectCollection(System.String XPath);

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

		/// <summary>
		/// No matching GetFocus exists here, so focus can be set but not read back.
		/// </summary>
		[DescriptionAttribute("XPATHで指定されたエレメントにフォーカスを設定します")]
		bool SetFocus(System.String xPath);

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

		/// <summary>
		/// The bool returned is the checkbox state rather than a success flag.
		/// </summary>
		[DescriptionAttribute("XPATHで指定されたチェックボックスのON/OFFを取得します")]
		bool CheckboxGetValue(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたセレクトボックスの値を設定します")]
		bool ListSetValueByValue(System.String xPath, System.String value);

		[DescriptionAttribute("XPATHで指定されたセレクトボックスの値を設定します")]
		bool ListSetValueByIndex(System.String xPath, System.Int32 index);

		[DescriptionAttribute("XPATHで指定されたセレクトボックスの選択された値を取得します")]
		System.String ListGetSelectedValue(System.String xPath);

		[DescriptionAttribute("XPATHで指定されたセレクトボックスの選択されたインデックスを取得します")]
		System.Int32 ListGetSelectedIndex(System.String xPath);

		/// <summary>
		/// Last member and returns nothing, so shutting down gives the caller no success flag.
		/// </summary>
		[DescriptionAttribute("終了")]
		void Quit();

	}
}
