/*
 * Wraps a Selenium WebDriver so that an outside caller can drive a browser through plain string,
 * bool, int and IntPtr calls. It covers navigation, tabs, frames, element lookup, form input,
 * scrolling, table inspection and running scripts. Most public methods find their target by XPath,
 * catch exceptions, and report failure as false, an empty string, 0 or -1 instead of throwing.
 * Element details go back to the caller as structures marshalled into unmanaged buffers the caller
 * supplies. Each structure carries an XPath rebuilt in the browser by one of two injected scripts,
 * selected by the useid flag that SetUseID and SetStruct set. The driver field is shared state:
 * window and frame switches persist from call to call until ReleaseFrame or a point lookup resets
 * the frame context, and Quit releases the driver.
 */
using Microsoft.Win32;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace DorbeFen
{
    /// <summary>
    /// Webブラウザを操作する処理をまとめたクラスです。
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public abstract class EvbefenRoboWebDriver
    {
        #region 定数(Selenium.WebDriver共通)
        // スクリプト取得
        public const string GET_XPATH_SCRIPT = @"
    var NODE_TYPE_ELEMENT_NODE = 1;
  var element_node = arguments[0];
  if (element_node instanceof Array) {
    element_node = element_node[0];
  }
  var stacker = [];
  var node_name = '';
  var node_count = 0;
  var node_point = null;
  do {
      if (element_node.getAttribute(""id""))  {
           stacker.unshift('/*[@id=""' + element_node.getAttribute(""id"") + '""]');
          break;
      }
      node_name = element_node.nodeName.toLowerCase();
      if (element_node.parentNode.children.length > 1) {
          node_count = 0;
          node_point = null;
          for (i = 0;i < element_node.parentNode.children.length;i++) {
             if (element_node.nodeName == element_node.parentNode.children[i].nodeName) {
                 node_count++;
                 if (element_node == element_node.parentNode.children[i]) {
                     node_point = node_count;
                 }
                 if (node_point != null && node_count > 1) {
                     node_name += '['+ node_point +']';
                     break;
                 }
             }
          }
     }
     stacker.unshift(node_name);
   } while ((element_node = element_node.parentNode) != null && element_node.nodeName != '#document');
  return '/' + stacker.join('/');";
        public const string GET_XPATH_SCRIPT_STRUCT = @"
    var NODE_TYPE_ELEMENT_NODE = 1;
  var element_node = arguments[0];
  if (element_node instanceof Array) {
    element_node = element_node[0];
  }
  var stacker = [];
  var node_name = '';
  var node_count = 0;
  var node_point = null;
  do {
      node_name = element_node.nodeName.toLowerCase();
      if (element_node.parentNode.children.length > 1) {
          node_count = 0;
          node_point = null;
          for (i = 0;i < element_node.parentNode.children.length;i++) {
             if (element_node.nodeName == element_node.parentNode.children[i].nodeName) {
                 node_count++;
                 if (element_node == element_node.parentNode.children[i]) {
                     node_point = node_count;
                 }
                 if (node_point != null && node_count > 1) {
                     node_name += '['+ node_point +']';
                     break;
                 }
             }
          }
     }
     stacker.unshift(node_name);
   } while ((element_node = element_node.parentNode) != null && element_node.nodeName != '#document');
  return '/' + stacker.join('/');";
        #endregion

        #region プロパティ(Selenium.WebDriver共通)
        /// <summary>
        /// Shared profile directories gathered by SetPath, kept in call order; this class only
        /// appends to the list.
        /// </summary>
        public List<string> userDataPath = new List<string>() { };
        /// <summary>
        /// Becomes true after the first SetPath call and is never set back to false in this class.
        /// </summary>
        public bool profileSpecificationJudge = false;    // 既にプロファイルが指定されているならtrue
        #endregion

        #region フィールド(Selenium.WebDriver共通)
        /// <summary>
        /// The browser session behind every call. It is null until assigned and again after Quit.
        /// Its current window and frame carry over between calls, so SwithTab or SwitchFrame
        /// changes where every later XPath lookup runs.
        /// </summary>
        protected IWebDriver driver;
        /// <summary>
        /// Selects the XPath script used for element data: true uses GET_XPATH_SCRIPT, which
        /// anchors the path at the nearest ancestor with an id; false uses GET_XPATH_SCRIPT_STRUCT
        /// for a purely structural path. A change affects only XPaths produced afterwards.
        /// </summary>
        protected bool useid = true;
        #endregion

        #region メソッド(Selenium.WebDriver共通)

        /// <summary>
        /// ドライバとブラウザを指定してWebブラウザを操作するオブジェクトを初期化
        /// </summary>
        public abstract bool SetWebBrowser();

        /// <summary>
        /// <para>共有プロファイルのパスリストをセットする</para>
        /// <para>※既にプロファイルが指定されていれば、あとのパス指定を無視する</para>
        /// </summary>
        /// <param name="s">複数の共有プロファイルパスを¥tでつないだ文字列</param>
        public virtual void SetPath(string s)
        {
            // Splits on tab only, so "a\tb" adds two entries and an empty string adds one empty
            // entry. A null argument throws here, because this method has no catch.
            string[] paths = s.Split('\t');
            // Entries are appended, so repeated calls build up paths rather than replacing earlier
            // ones, and the flag below only records that a call happened.
            userDataPath.AddRange(paths);
            profileSpecificationJudge = true;
        }

        /// <summary>
        /// XPath取得方式を「有効ID利用」にする（XpathのSetter）
        /// </summary>
        public virtual void SetUseID()
        {
            // XPaths produced from now on stop at the nearest ancestor that has an id, which gives
            // shorter paths anchored on that id.
            useid = true;
        }

        /// <summary>
        /// XPath取得方式を「構造優先」にする（XpathのSetter）
        /// </summary>
        public virtual void SetStruct()
        {
            // XPaths produced from now on are full paths from the html element and do not depend
            // on id attributes.
            useid = false;
        }

        /// <summary>
        /// 指定したURLに移動する
        /// </summary>
        /// <param name="url">移動先URL</param>
        /// <returns>移動できたらtrue</returns>
        public virtual bool Navigate(string url)
        {
            try
            {
                // GoToUrl returns according to the driver's page load strategy. The wait below
                // then polls for up to 10 seconds for a root html element.
                driver.Navigate().GoToUrl(url);
                WaitForNavigete(url);
                return true;
            }
            catch (Exception)
            {
                // Any failure is reported as false: an invalid URL, a navigation error, or the
                // wait timing out.
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトを検索
        /// </summary>
        /// <param name="searchType">検索方法</param>
        /// <param name="searchKey">検索文字列</param>
        /// <returns>指定したオブジェクト</returns>
        /// FindElement 関数 [A00361]
        public virtual bool FindElement(string searchType, string searchKey, IntPtr p_searchData)
        {

            IWebElement webElement = null;
            try
            {
                // The search type is a digit string: 1 id, 2 name, 3 CSS selector, 4 tag name, 5
                // XPath. Any other value performs no search and leaves webElement null, so a
                // default structure is written and true is returned.
                switch (searchType)
                {
                    case "1":
                        webElement = driver.FindElement(By.Id(searchKey));
                        break;
                    case "2":
                        webElement = driver.FindElement(By.Name(searchKey));
                        break;
                    case "3":
                        webElement = driver.FindElement(By.CssSelector(searchKey));
                        break;
                    case "4":
                        webElement = driver.FindElement(By.TagName(searchKey));
                        break;
                    case "5":
                        webElement = driver.FindElement(By.XPath(searchKey));
                        break;
                }
                // Writes tag, text, geometry, state and a generated XPath to the caller's buffer.
                // A missing element throws NoSuchElementException before this point, and the
                // method returns false.
                StructureToPtr(webElement, p_searchData);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 指定したパスから右クリックメニュー表示
        /// </summary>
        /// <param name="xPath">検索文字列</param>
        /// <returns>指定したオブジェクト</returns>
        /// FindElement 関数 [A00361]
        public virtual bool ElementMenu(string xPath)
        {
            bool retcd = false;
            try
            {
                IWebElement webElement = null;
                webElement = driver.FindElement(By.XPath(xPath));
                // Builds a context-click action aimed at the element's center. Nothing reaches the
                // browser until Perform is called on the next line.
                Actions act = new OpenQA.Selenium.Interactions.Actions(this.driver).ContextClick(webElement);
                act.Build().Perform();
                retcd = true;
            }
            catch (Exception)
            {
            }
            // retcd stays false when either the lookup or the action throws.
            return retcd;
        }

        /// <summary>
        /// 指定した座標にある要素を返す
        /// </summary>
        /// <param name="x">X座標(px)</param>
        /// <param name="y">Y座標(px)</param>
        /// <param name="p_searchData">要素を構造体にして返す</param>
        /// <returns>成功(true)/失敗(false)</returns>
        public virtual bool FindElementFromPoint(int x, int y, IntPtr p_searchData)
        {
            IWebElement webElement = null;
            IWebElement inFrameElement = null;

            try
            {
                // Coordinates are resolved through document.elementFromPoint, so the whole point
                // lookup runs only when the driver can execute scripts.
                if (this.driver is IJavaScriptExecutor)
                {
                    // 先ずはスクリプト実行のためframe無しの状態にする
                    this.driver.SwitchTo().DefaultContent();

                    // frameOffset accumulates, across nested frames, the shift from an inner
                    // document's coordinates to the top document's. StructureToPtrWithOffset adds
                    // it to the final element location.
                    Point frameOffset;
                    frameOffset.x = 0;
                    frameOffset.y = 0;
                    Point scrollOffset;
                    // framePath collects the XPath of each frame crossed, each followed by the
                    // $FRAME$ marker, so the final XPath lists the frame chain before the inner
                    // element path.
                    string framePath = "";
                    string frameXpath = "";

                    // x and y are viewport coordinates of the top document, as elementFromPoint
                    // expects. A point outside the viewport yields null, and the loop below is
                    // skipped.
                    webElement = PointToElement(x, y);

                    // Each pass goes one frame level deeper. The hit is a frame, so the point is
                    // translated into that frame's viewport and looked up again inside it, until
                    // the hit is an ordinary element or nothing.
                    while (null != webElement && ("frame".Equals(webElement.TagName.ToLower()) || "iframe".Equals(webElement.TagName.ToLower())))
                    {
                        // The frame's XPath is computed before switching, while the driver is
                        // still in the parent document that contains the frame element.
                        if (useid)
                        {
                            frameXpath = (string)((IJavaScriptExecutor)this.driver).ExecuteScript(GET_XPATH_SCRIPT, new Object[] { webElement });
                        }
                        else
                        {
                            frameXpath = (string)((IJavaScriptExecutor)this.driver).ExecuteScript(GET_XPATH_SCRIPT_STRUCT, new Object[] { webElement });
                        }
                        framePath += frameXpath + "$FRAME$";

                        // Reads the scroll of the document that contains the frame, before
                        // switching into it. Location is given in document coordinates, while
                        // elementFromPoint works in viewport coordinates, so the scroll is needed
                        // to convert between them.
                        scrollOffset.x = Convert.ToInt32(GetFrameScrollLeft());
                        scrollOffset.y = Convert.ToInt32(GetFrameScrollTop());

                        // Translates the point into the frame's viewport. Example: x = 300, the
                        // frame at document X 200, the parent scrolled by 50. The frame's left
                        // edge then sits at viewport 150, so x becomes 150.
                        x -= webElement.Location.X - scrollOffset.x;
                        y -= webElement.Location.Y - scrollOffset.y;
                        // The frame's document position is added now, and the inner document's
                        // scroll is subtracted after the switch. An inner document location plus
                        // frameOffset therefore gives a position in the outer document's
                        // coordinates, repeated for each nesting level.
                        frameOffset.x += webElement.Location.X;
                        frameOffset.y += webElement.Location.Y;
                        // From here on, every script and lookup runs inside the frame, which is
                        // why the two scroll reads below return the inner document's values.
                        this.driver.SwitchTo().Frame(webElement);
                        frameOffset.x -= Convert.ToInt32(GetFrameScrollLeft());
                        frameOffset.y -= Convert.ToInt32(GetFrameScrollTop());

                        inFrameElement = PointToElement(x, y);

                        // Nothing was found at the translated point inside the frame, so the
                        // search stops with the frame element reached so far.
                        if (null == inFrameElement)
                        {
                            break;
                        }

                        webElement = inFrameElement;
                    }
                    // Writes the deepest element found, with frameOffset added to its location and
                    // framePath placed before its XPath.
                    StructureToPtrWithOffset(webElement, p_searchData, frameOffset, framePath);
                }

                // 後処理のためframe無しの状態にする
                this.driver.SwitchTo().DefaultContent();

                // The context was reset to the top document just above, so a successful point
                // lookup never leaves the driver inside a frame.
                return true;
            }
            catch(Exception)
            {
                // On failure the reset is tried again and its own error is swallowed, so the
                // return value is false whatever state the driver is in.
                try
                {
                    // 後処理のためframe無しの状態にする
                    this.driver.SwitchTo().DefaultContent();
                }
                catch (Exception)
                {
                }
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトの値を取得
        /// </summary>
        /// <param name="xPath">検索文字列</param>
        /// <returns>指定したオブジェクト</returns>
        /// FindElement 関数 [A00361]
        public virtual string GetSelectCollection(string xPath)
        {
            string retStr = string.Empty;
            try
            {
                IWebElement webElement = null;
                webElement = driver.FindElement(By.XPath(xPath));
                var sController = new SelectElement(webElement);
                // Joins option texts with tabs in document order: options A and B give "A\tB". A
                // non-select element makes SelectElement throw. Any failure yields the empty
                // string, which is also the result for a select with no options.
                retStr = string.Join("\t", sController.Options.Select(x => x.Text).ToArray());
            }
            catch (Exception)
            {
            }
            return retStr;
        }
        /// <summary>
        /// 画面のスクロール位置の取得
        /// </summary>
        /// <param name="p_pointData">スクロール位置座標の格納先ポインタ</param>
        /// <returns>指定したオブジェクト</returns>
        /// FindElement 関数 [A00361]
        public virtual bool GetScrollPosition(IntPtr p_pointData)
        {
            bool blnRes = false;

            // Reads the page scroll offsets of the current browsing context, so after SwitchFrame
            // they come from the frame's document element.
            if (this.driver is IJavaScriptExecutor)
            {
                Point point;
                try
                {
                    var scrollLeft = GetScrollLeft();
                    var scrollTop = GetScrollTop();

                    // Convert.ToInt32 rounds fractional scroll values to the nearest integer.
                    point.x = Convert.ToInt32(scrollLeft);
                    point.y = Convert.ToInt32(scrollTop);
                    Marshal.StructureToPtr(point, p_pointData, true);

                    blnRes = true;
                }
                catch (Exception)
                {
                    point.x = 0;
                    point.y = 0;
                    blnRes = false;
                }
            }
            // Returns false when the driver cannot run scripts or either scroll read fails.
            return blnRes;
        }

        /// <summary>
        /// URLの取得
        /// </summary>
        /// <returns>現在のURL</returns>
        public virtual string GetURL()
        {
            // Unlike most methods here, this one has no catch, so driver errors reach the caller,
            // including a null driver after Quit.
            return this.driver.Url;
        }

        /// <summary>
        /// 新規のタブに授受析を開き、移動する
        /// </summary>
        /// <param name="URL">新規に開くURL</param>
        /// <returns>成功(true)/失敗(false)</returns>
        public virtual bool TabOpen(string URL)
        {
            try
            {
                // 新規のタブを開く
                ((IJavaScriptExecutor)this.driver).ExecuteScript("window.open();");
                // The newly opened window is taken to be the last handle in the list; the switch
                // below depends on that ordering.
                System.Collections.ObjectModel.ReadOnlyCollection<string> windows = this.driver.WindowHandles;
                string newHandle = windows.Last();
                // タブに移動
                this.driver.SwitchTo().Window(newHandle);

                // The page loads in the new tab, which stays current afterwards. If loading fails,
                // the new tab is still open and current when false is returned.
                this.driver.Navigate().GoToUrl(URL);
                WaitForNavigete(URL);

                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 現在のタブを閉じる
        /// </summary>
        /// <returns>成功(true)/失敗(false)</returns>
        public virtual bool TabClose()
        {
            try
            {
                // Close ends only the current window. The driver is not moved to another tab, so a
                // SwithTab call is needed before further commands.
                this.driver.Close();
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 指定したIndexのタブに移動
        /// </summary>
        /// <param name="idx">移動するタブの番号（string)</param>
        /// <returns>成功(true)/失敗(false)</returns>
        public virtual bool SwithTab(string idx)
        {
            try
            {
                System.Collections.ObjectModel.ReadOnlyCollection<string> windows = this.driver.WindowHandles;
                bool isNum;
                int index;
                // idx is a zero-based position in WindowHandles, the same numbering GetCurrentTab
                // returns. Non-numeric text, or an index at or beyond the count, returns false. A
                // negative number passes the check, the indexer then throws, and the catch returns
                // false.
                isNum = int.TryParse(idx, out index);
                if (isNum && windows.Count > index)
                {
                    string handle = windows[index];
                    this.driver.SwitchTo().Window(handle);
                    return true;
                }
                return false;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 現在表示しているタブのIndexを取得
        /// </summary>
        /// <returns>タブIndex</returns>
        public virtual string GetCurrentTab()
        {
            try
            {
                System.Collections.ObjectModel.ReadOnlyCollection<string> windows = this.driver.WindowHandles;
                string current = this.driver.CurrentWindowHandle;
                // Searches the handle list linearly for the current handle and returns its
                // position as text, matching the input SwithTab expects.
                for(int i = 0; i < windows.Count; i++)
                {
                    if (current.Equals(windows[i]))
                    {
                        return i.ToString();
                    }
                }

                // どうしても見つからなかったとき
                return string.Empty;
            }
            catch(Exception)
            {
                // An empty string stands both for a handle that is not found and for a driver
                // error, such as reading the handle of a window that has been closed.
                return string.Empty;
            }
        }

        /// <summary>
        /// フレームタグ選択close
        /// </summary>
        /// <param></param>
        /// <returns>指定したオブジェクト</returns>
        /// FindElement 関数 [A00361]
        public virtual bool SwitchFrame(string xPath)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                // Only frame or iframe elements are entered. Any other tag leaves the context
                // unchanged and returns false.
                if ("frame".Equals(webElement.TagName.ToLower()) || "iframe".Equals(webElement.TagName.ToLower()))
                {
                    // The driver stays inside this frame for all later XPath lookups until
                    // ReleaseFrame or FindElementFromPoint returns to the top document. A further
                    // call resolves its XPath inside this frame, so nested frames are entered one
                    // call per level.
                    driver.SwitchTo().Frame(webElement);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// フレームタグ選択release
        /// </summary>
        /// <param></param>
        /// <returns>指定したオブジェクト</returns>
        /// FindElement 関数 [A00361]
        public virtual void ReleaseFrame()
        {
            // Returns to the top-level document from any frame depth. There is no catch, so driver
            // errors propagate.
            driver.SwitchTo().DefaultContent();
        }
        /// <summary>
        /// 指定要素にフォーカスを設定する
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>成否</returns>
        public virtual bool SetFocus(string xPath)
        {
            try
            {
                // The element is found in the current frame context and focused by script, which
                // neither clicks it nor fires pointer events.
                var element = driver.FindElement(By.XPath(xPath));
                ((IJavaScriptExecutor)this.driver).ExecuteScript("arguments[0].focus();", element);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 指定要素にフォーカスが設定されているかを確認する
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>成否</returns>
        public virtual bool GetFocus(string xPath)
        {
            try
            {
                var element = driver.FindElement(By.XPath(xPath));
                // Compares the element with document.activeElement in the current context.
                // WebDriver references to the same node compare equal.
                IWebElement active = driver.SwitchTo().ActiveElement();
                if (element.Equals(active))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // A bare catch: a missing element or any other error reads as not focused.
                return false;
            }
        }

        /// <summary>
        /// 指定したオブジェクトをクリック
        /// </summary>
        /// <param name="xPath">検索文字列</param>
        /// <returns>成功(true)/失敗(false)</returns>
        /// FindElement 関数 [A00361]
        public virtual bool Click(string xPath)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                // A native WebDriver click scrolls the element into view and fails when the
                // element cannot be interacted with or another element would receive the click.
                // Such failures return false.
                webElement.Click();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトにテキストボックスの値を設定する
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="value"></param>
        /// <returns>処理結果</returns>
        public virtual bool EditSetValue(string xPath, string value)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                try
                {
                    // The space typed here does not remain in the field, because the next script
                    // replaces the whole value.
                    webElement.SendKeys(" ");   // カーソル点滅条件設定。成否無視即実行
                }
                catch
                {
                }
                IJavaScriptExecutor js = (IJavaScriptExecutor)this.driver;
                // The value is assigned by script, so no key events fire for each character. A
                // change event is then dispatched explicitly so that page handlers listening for
                // change still run; handlers bound only to input or key events are not triggered
                // this way.
                js.ExecuteScript("arguments[0].value=arguments[1]", webElement, value);
                js.ExecuteScript("arguments[0].dispatchEvent(new Event(\"change\"))", webElement);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトからテキストボックスの値を取得する
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>値</returns>
        public virtual string EditGetValue(string xPath)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                // GetAttribute prefers the live value property, so text entered since the page
                // loaded is returned, not just the original attribute.
                return webElement.GetAttribute("value");
            }
            catch (Exception)
            {
                // A missing element returns the same empty string as an empty field.
                return string.Empty;
            }
        }
        /// <summary>
        /// 指定したオブジェクトにチェックボックスの状態を設定する
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="isChecked"></param>
        /// <returns>処理結果</returns>
        public virtual bool CheckboxSetValue(string xPath, bool isChecked)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                // Clicks only when the current state differs from the one requested. Asking for
                // checked on an unchecked box clicks once; asking for the state it already has
                // does nothing and still returns true.
                if ((isChecked && !webElement.Selected) || (!isChecked && webElement.Selected))
                {
                    webElement.Click();
                }
        
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトからチェックボックスの状態を取得する
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>値</returns>
        public virtual bool CheckboxGetValue(string xPath)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                // false covers both an unchecked box and a lookup failure.
                return webElement.Selected;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトにリストの項目を設定する
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="value"></param>
        /// <returns>処理結果</returns>
        public virtual bool ListSetValueByValue(string xPath, string value)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                var sController = new SelectElement(webElement);

                // 円柱変換を行ったancor用
                if (value.Contains("　"))
                {
                    IWebElement opt = sController.Options.Single(x => x.Text.Equals(value));
                    sController.SelectByIndex(sController.Options.IndexOf(opt));
                }
                else
                {
                    // partialMatch false requires the whole text to match. SelectByText throws
                    // when no option matches, which returns false.
                    sController.SelectByText(value, false);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトにリストの項目を設定する
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="index"></param>
        /// <returns>処理結果</returns>
        public virtual bool ListSetValueByIndex(string xPath, int index)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                var sController = new SelectElement(webElement);
                // The option index is zero-based, and an index out of range throws and returns
                // false. On a multi-select this adds to the current selection instead of replacing
                // it.
                sController.SelectByIndex(index);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 指定したオブジェクトからリストの選択値を取得する
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>値</returns>
        public virtual string ListGetSelectedValue(string xPath)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                var sController = new SelectElement(webElement);
                // SelectedOption is the first selected option and throws when none is selected.
                // The resulting empty string cannot be told apart from an option whose text is
                // empty.
                return sController.SelectedOption.Text;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// 指定したオブジェクトからリストの選択値を取得する
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>値</returns>
        public virtual int ListGetSelectedIndex(string xPath)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                var sController = new SelectElement(webElement);
                // Position of the first selected option among all options; -1 on any failure.
                return sController.Options.IndexOf(sController.SelectedOption);
            }
            catch(Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// 左右方向のスクロール量を取得
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>左右方向のスクロール量(px)</returns>
        public virtual int ElementGetScrollWidth(string xPath)
        {
            var ret = 0;
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                string script;
                script = @"
    var left;
  left = arguments[0].scrollWidth - arguments[0].clientWidth;
  return left;";
                // scrollWidth minus clientWidth is the furthest the element can scroll
                // horizontally: content 1200 wide in a box 800 wide gives 400. The result is 0
                // both when nothing overflows and on any failure, and ElementSetScrollLeft relies
                // on that 0 to refuse scrolling.
                ret = Convert.ToInt32(((IJavaScriptExecutor)this.driver).ExecuteScript(script, webElement));
            }
            catch (Exception)
            {
            }
            return ret;
        }
        /// <summary>
        /// 縦方向のスクロール量を取得
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>縦方向のスクロール量(px)</returns>
        public virtual int ElementGetScrollHeight(string xPath)
        {
            int ret = 0;
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                string script;
                script = @"
    var top;
  top = arguments[0].scrollHeight - arguments[0].clientHeight;
  return top;";
                // Vertical counterpart: the largest scrollTop the element can reach, or 0 when it
                // cannot scroll or the lookup fails.
                ret = Convert.ToInt32(((IJavaScriptExecutor)this.driver).ExecuteScript(script, webElement));
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// 左右方向スクロール状態の取得
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>左右方向のスクロール座標位置座標(px)</returns>
        public virtual int ElementGetScrollLeft(string xPath)
        {
            int ret = 0;
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                string script;
                script = @"
    var left;
  left = arguments[0].scrollLeft;
  return left;";
                // The current horizontal offset, from 0 up to the value ElementGetScrollWidth
                // returns for the same element.
                ret = Convert.ToInt32(((IJavaScriptExecutor)this.driver).ExecuteScript(script, webElement));
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// 上下方向スクロール状態の取得
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>上下方向のスクロール座標位置座標(px)</returns>
        public virtual int ElementGetScrollTop(string xPath)
        {
            int ret = 0;
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));
                string script;
                script = @"
    var top;
  top = arguments[0].scrollTop;
  return top;";
                // The current vertical offset, from 0 up to the value ElementGetScrollHeight
                // returns for the same element.
                ret = Convert.ToInt32(((IJavaScriptExecutor)this.driver).ExecuteScript(script, webElement));
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// 左右方向の指定座標スクロール
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="x"></param>
        /// <returns>成否</returns>
        public virtual bool ElementSetScrollLeft(string xPath, int x)
        {
            try
            {
                // 縦横スクロール座標作成
                IWebElement webElement = driver.FindElement(By.XPath(xPath));

                // スクロール可能かチェック
                if (this.ElementGetScrollWidth(xPath).Equals(0))
                {
                    // スクロール不可（サイズ指定不可）
                    return false;
                }

                // JavascriptExecutorにスクロールを指示
                IJavaScriptExecutor js = (IJavaScriptExecutor)this.driver;

                // The element is located here and again inside ElementGetScrollWidth. The browser
                // clamps a value outside the scroll range, so setting 1000 on a box with a 400
                // range scrolls to 400, and negative values scroll to 0.
                string script;
                script = @"arguments[0].scrollLeft = arguments[1];";
                js.ExecuteScript(script, webElement, x);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 上下方向の指定座標スクロール
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="y"></param>
        /// <returns>成否</returns>
        public virtual bool ElementSetScrollTop(string xPath, int y)
        {
            try
            {
                // 縦横スクロール座標作成
                IWebElement webElement = driver.FindElement(By.XPath(xPath));

                // スクロール可能かチェック
                if (this.ElementGetScrollHeight(xPath).Equals(0))
                {
                    // スクロール不可（サイズ指定不可）
                    return false;
                }

                // JavascriptExecutorにスクロールを指示
                IJavaScriptExecutor js = (IJavaScriptExecutor)this.driver;

                // Vertical counterpart of ElementSetScrollLeft. The browser clamps y into the
                // range that ElementGetScrollHeight reported as non-zero.
                string script;
                script = @"arguments[0].scrollTop = arguments[1];";
                js.ExecuteScript(script, webElement, y);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 表示状態を取得する
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns>True:画面内表示 False:画面外表示 False</returns>
        public virtual bool ElementIsDisplay(string xPath)
        {
            try
            {
                // エレメントの場所
                var webElement = driver.FindElement(By.XPath(xPath));

                // ウィンドウのwidth
                int clientWidth = Convert.ToInt32(((IJavaScriptExecutor)driver).ExecuteScript("return document.documentElement.clientWidth;"));
                // ウィンドウのheight
                int clientHeight = Convert.ToInt32(((IJavaScriptExecutor)driver).ExecuteScript("return document.documentElement.clientHeight;"));

                // スクロール位置
                int scrollTop = Convert.ToInt32(this.GetScrollTop());
                int scrollLeft = Convert.ToInt32(this.GetScrollLeft());

                // 可視部分の左上座標を画面外の座標から引いて、数値が0未満なら可視領域に入っていることになる
                int x_positive = webElement.Location.X + webElement.Size.Width - scrollLeft - clientWidth;
                // x_positive is the element's right edge measured from the viewport's right edge,
                // and y_positive does the same for the bottom edge. The checks require the whole
                // element inside the viewport. Example: no scroll, viewport 1000 wide, element at
                // X 100 with width 200 gives -700, and -900 after subtracting the width, so it
                // passes. At X 900 it gives 100, so an element that is only partly visible reports
                // false.
                int y_positive = webElement.Location.Y + webElement.Size.Height - scrollTop - clientHeight;

                // X座標が可視領域内か
                if (-clientWidth <= x_positive && -clientWidth <= x_positive - webElement.Size.Width && x_positive < 0)
                {
                    // Y座標が可視領域内か
                    if (-clientHeight <= y_positive && -clientHeight <= y_positive - webElement.Size.Height && y_positive < 0)
                    {
                        return true;
                    }
                }
                // An element reaching past any edge, or lying wholly outside the view, falls
                // through to false.
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// ドライバを解放する
        /// </summary>
        public virtual void Quit()
        {
            // Quit closes every window and ends the session. The field is then set to null, so
            // later calls fail until a new driver is assigned; methods that catch exceptions
            // return their failure value.
            driver.Quit();
            driver.Dispose();
            driver = null;
        }
        /// <summary>
        /// テーブルデータ取得
        /// </summary>
        /// <param name="BrowserActionList"></param>
        /// <returns></returns>
        public virtual bool GetTableData(string xPath, IntPtr BrowserTableRect, IntPtr BrowserActionList)
        {
            // Fixed size of the CellType and Title arrays. A data row with more cells than this
            // overruns the array index, and the method returns false.
            const int CELLTREPLAY_LIMIT = 100;
            try
            {
                //構造体クリア
                TBrowserTableRectRecord BrowserTableRectData = new TBrowserTableRectRecord();
                // Each of the 100 slots starts as type -1 with an empty title, so unused slots can
                // be recognised after marshalling.
                CellStatus CellStatusData = new CellStatus() { CellType = new int[CELLTREPLAY_LIMIT], Title = new string[CELLTREPLAY_LIMIT] };
                int iLoop;
                int TitleCount = 0;
                for (iLoop = 0; iLoop < CELLTREPLAY_LIMIT; iLoop++)
                {
                    CellStatusData.CellType[iLoop] = -1;
                    CellStatusData.Title[iLoop] = "";
                }
                var cellList = new List<string>();
                var trList = new List<IWebElement>();
                bool tdFoundFlg = false;
                var allEl = new List<IWebElement>();

                IWebElement tableEl = driver.FindElement(By.XPath(xPath));

                // tr抽出
                try
                {
                    // Finding by tag name searches all descendants, so rows of nested tables are
                    // collected too, in document order. An error here is ignored and leaves the
                    // list empty.
                    var trElements = tableEl.FindElements(By.TagName("tr")).ToList();
                    if (trElements.Count() > 0)
                    {
                        for (iLoop = 0; iLoop < trElements.Count(); iLoop++)
                        {
                            trList.Add(trElements[iLoop]);
                        }
                    }
                }
                catch
                {
                }

                // 一番最上段のセルを抽出し、タイトル行を決めます
                IWebElement el = trList[0];
                // Finds the first tr that has a td anywhere below it; tdFoundFlg ends up true when
                // such a row is found.
                for (iLoop = 0; iLoop < trList.Count(); iLoop++)
                {
                    el = trList[iLoop];
                    allEl = el.FindElements(By.XPath(".//*")).ToList();
                    for (int j = 0; j < allEl.Count(); j++)
                    {
                        var elem = allEl[j];
                        if (elem.TagName.Equals("td"))
                        {
                            tdFoundFlg = true;
                            break;
                        }
                    }
                    if (tdFoundFlg == true)
                    {
                        break;
                    }
                }
                // With rows present but no td anywhere, false is returned and nothing is written
                // to either buffer. A table without any tr does not reach this point: indexing
                // trList[0] throws, and the outer catch returns false.
                if (tdFoundFlg == false)
                {
                    BrowserTableRectData.TopRow = 0;
                    return false;
                }
                // iLoop now holds the index of the first row containing a td. When that is the
                // very first row, no header row exists above it. One empty title is added per th
                // or td descendant, but TitleCount stays 0, so the title copy at the end is
                // skipped.
                if (iLoop == 0)
                {
                    el = trList[0];
                    allEl = el.FindElements(By.XPath(".//*")).ToList();
                    for (int i = 0; i < allEl.Count(); i++)
                    {
                        var elem = allEl[i];
                        if (elem.TagName.Equals("th") || (elem.TagName.Equals("td")))
                        {
                            cellList.Add("");
                        }
                    }
                }
                else
                {
                    // Otherwise the row just above the first data row is treated as the header,
                    // and the XPath th selects only its direct th children.
                    el = trList[iLoop - 1];
                    var colEl = el.FindElements(By.XPath("th")).ToList();
                    for (int l = 0; l < colEl.Count(); l++)
                    {
                        var elem = colEl[l];
                        var span = Convert.ToInt32(((IJavaScriptExecutor)driver).ExecuteScript("return arguments[0].colSpan;", elem));
                        // A header cell spanning several columns yields numbered titles: Price
                        // with colSpan 2 becomes Price1 and Price2, keeping one title per data
                        // column.
                        if (span > 1)
                        {
                            for (int spanIndex = 0; spanIndex < span; spanIndex++)
                            {
                                cellList.Add(elem.Text + (spanIndex + 1));
                                TitleCount++;
                            }
                        }
                        else
                        {
                            cellList.Add(elem.Text);
                            TitleCount++;
                        }
                    }
                }
                // The 1-based position of the first data row among the collected rows: a header at
                // index 0 and data at index 1 give TopRow 2.
                BrowserTableRectData.TopRow = iLoop + 1;

                // タイトルを決定したら、次はタイトル行の次の行以降をスキャンして、各要素のタイプを判別
                el = trList[iLoop];
                // Only this first data row is inspected to classify the columns.
                allEl = el.FindElements(By.XPath(".//*")).ToList();
                var CellCount = 0;
                for (int l = 0; l < allEl.Count(); l++)
                {
                    var elem = allEl[l];
                    if (elem.TagName.Equals("th"))
                    {
                        // A th inside the data row gets type 4 and still takes up a column slot.
                        CellStatusData.CellType[CellCount] = 4;
                        CellCount++;
                    }
                    else if (elem.TagName.Equals("td"))
                    {
                        // 文字フィールド
                        if (l.Equals(allEl.Count() - 1))
                        {
                            // A td that is the row's last descendant has nothing after it to
                            // inspect, so it is classed as static.
                            CellStatusData.CellType[CellCount] = (int)BROWSER_DOM_CELLMODE.BROWSER_CELLMODE_STATIC;
                            CellCount++;
                        }
                        else
                        {
                            // The element that follows a td in document order is its first child
                            // if it has one, otherwise the next cell. The td's leading control
                            // therefore decides its type, and an empty td is typed by whatever
                            // comes after it.
                            var next = allEl[l + 1]; // 配列の範囲外にならないように最後は省略
                            // テキストボックス、チェックボックス
                            if (next.TagName.Equals("input"))
                            {
                                // A text input maps to edit, a checkbox to check, and any other
                                // input type to static.
                                var type = next.GetAttribute("type");
                                if (type.Equals("text"))
                                {
                                    CellStatusData.CellType[CellCount] = (int)BROWSER_DOM_CELLMODE.BROWSER_CELLMODE_EDIT;
                                }
                                else if (type.Equals("checkbox"))
                                {
                                    CellStatusData.CellType[CellCount] = (int)BROWSER_DOM_CELLMODE.BROWSER_CELLMODE_CHECK;
                                }
                                else
                                {
                                    CellStatusData.CellType[CellCount] = (int)BROWSER_DOM_CELLMODE.BROWSER_CELLMODE_STATIC;
                                }
                            }
                            // リストボックス
                            else if (next.TagName.Equals("select"))
                            {
                                CellStatusData.CellType[CellCount] = (int)BROWSER_DOM_CELLMODE.BROWSER_CELLMODE_LIST;
                            }
                            // 上記以外は文字フィールド
                            else
                            {
                                CellStatusData.CellType[CellCount] = (int)BROWSER_DOM_CELLMODE.BROWSER_CELLMODE_STATIC;
                            }
                            CellCount++;
                        }
                    }
                }

                // タイトルが1行の時、出来上がったタイトルと、[td]の数を比較して、合っていたらタイトルをCellStatus構造に設定
                if (CellCount == TitleCount)
                {
                    // Titles are copied only when the header columns, after colSpan expansion,
                    // match the classified cells one for one. Otherwise every Title stays empty
                    // while the cell types are still returned.
                    for (iLoop = 0; iLoop < TitleCount; iLoop++)
                    {
                        CellStatusData.Title[iLoop] = cellList[iLoop];
                    }
                }
                // Both buffers are written only on success. Passing true makes the marshaller free
                // what each buffer already holds, so each must be zeroed or contain a structure of
                // the same type written earlier.
                Marshal.StructureToPtr(CellStatusData, BrowserActionList, true);
                Marshal.StructureToPtr(BrowserTableRectData, BrowserTableRect, true);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// XPathから要素の情報を取得する
        /// </summary>
        /// <param name="xPath"></param>
        /// <param name="p_searchData"></param>
        /// <returns>成否</returns>
        public virtual bool XpathToElement(string xPath, IntPtr p_searchData)
        {
            try
            {
                IWebElement webElement = driver.FindElement(By.XPath(xPath));

                // Gives the same output as FindElement with search type 5, resolved in the current
                // frame context.
                StructureToPtr(webElement, p_searchData);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 指定のスクリプトを実行し、結果を16Kbyte以内に制限して返す
        /// </summary>
        /// <param name="script"></param>
        /// <param name="result"></param>
        /// <returns>成否</returns>
        public virtual bool ExecuteJavascript(string script, IntPtr result)
        {
            const int RETURN_MAX_SIZE = 16384;  // 最大16Kbyte
            try
            {
                ScriptResult r = new ScriptResult();
                // ExecuteScript runs the text as a function body, so only a value passed to return
                // comes back. A script without return yields null, which becomes an empty string.
                var element = ((IJavaScriptExecutor)this.driver).ExecuteScript(script);

                if (element != null)
                {
                    // Every result is turned into text with ToString, so numbers and strings come
                    // through as their text form.
                    r.Value = element.ToString();
                    // The limit counts UTF-8 bytes, not characters. 6000 characters of three-byte
                    // text make 18000 bytes, which exceeds 16384, so false is returned and the
                    // buffer is not written.
                    int size = Encoding.UTF8.GetByteCount(r.Value);
                    if (size > RETURN_MAX_SIZE)
                    {
                        return false;
                    }
                }
                else
                {
                    r.Value = "";
                }
                // As elsewhere, true frees what the buffer already holds, so it must be zeroed or
                // contain an earlier ScriptResult.
                Marshal.StructureToPtr(r, result, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 指定したオブジェクトが存在するかを判定する
        /// </summary>
        /// <param name="searchType">検索方法</param>
        /// <param name="searchKey">検索文字列</param>
        /// <returns>指定したオブジェクト</returns>
        /// FindElement 関数 [A00361]
        public virtual bool ExsistDelete(string searchType, string searchKey)
        {
            IWebElement webElement = null;

            // 要素が存在するか判定するため、ウェイトを初期化
            int waitSec = 0;

            // 暗黙的ウェイト 0s
            driver.Manage().Timeouts().ImplicitWait = System.TimeSpan.FromSeconds(waitSec);

            try
            {
                // With the implicit wait at zero, a missing element throws at once, so the
                // existence check answers immediately instead of waiting for the element to
                // appear.
                switch (searchType)
                {
                    case "1":
                        webElement = driver.FindElement(By.Id(searchKey));
                        break;
                    case "2":
                        webElement = driver.FindElement(By.Name(searchKey));
                        break;
                    case "3":
                        webElement = driver.FindElement(By.CssSelector(searchKey));
                        break;
                    case "4":
                        webElement = driver.FindElement(By.TagName(searchKey));
                        break;
                    case "5":
                        webElement = driver.FindElement(By.XPath(searchKey));
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                // Whatever the wait was before the call, the finally block sets it to 5 seconds.
                // That wait then applies to every later FindElement made through this driver.
                return false;
            }
            finally
            {
                // 暗黙的ウェイト 元に戻す
                driver.Manage().Timeouts().ImplicitWait = System.TimeSpan.FromSeconds(5);
            }
        }
        #endregion

        #region 内部メソッド実装(Selenium.WebDriver共通)
        // 指定した座標に存在する要素を取得
        protected IWebElement PointToElement(int x, int y)
        {
            try
            {
                // elementFromPoint takes viewport coordinates of the current document and returns
                // null for a point outside it. Selenium returns a DOM element result as an
                // IWebElement.
                return (IWebElement)((IJavaScriptExecutor)this.driver).ExecuteScript("return document.elementFromPoint(arguments[0], arguments[1])", new Object[] { x, y });
            }
            catch (Exception)
            {
                return null;
            }
        }

        // 要素を構造体にして返す
        protected virtual void StructureToPtr(IWebElement elem, IntPtr p_searchData)
        {
            // Fills the caller's structure field by field; each property read is a separate round
            // trip to the browser.
            WebElement r;

            if (elem != null)
            {
                r.TagName = elem.TagName;
                r.Text = elem.Text;
                r.Enabled = elem.Enabled;
                r.Selected = elem.Selected;
                r.LocationX = elem.Location.X;
                r.LocationY = elem.Location.Y;
                r.Width = elem.Size.Width;
                r.Height = elem.Size.Height;
                r.Displayed = elem.Displayed;
                // The type attribute distinguishes input kinds such as text or checkbox.
                r.TypeStr = elem.GetAttribute("type");

                string xpathElem;
                // The XPath is generated in the current frame context, so it is relative to that
                // frame's document.
                if (useid)
                {
                    xpathElem = (string)((IJavaScriptExecutor)this.driver).ExecuteScript(GET_XPATH_SCRIPT, new Object[] { elem });
                }
                else
                {
                    xpathElem = (string)((IJavaScriptExecutor)this.driver).ExecuteScript(GET_XPATH_SCRIPT_STRUCT, new Object[] { elem });
                }
                r.XPath = xpathElem;
            }
            else
            {
                // A null element produces a default structure, so the caller gets empty fields.
                r = new WebElement();
            }
            // Passing true frees what the buffer already holds, so it must be zeroed or contain a
            // structure of the same type written earlier.
            Marshal.StructureToPtr(r, p_searchData, true);
        }

        // 要素を構造体にして返す
        protected virtual void StructureToPtrWithOffset(IWebElement elem, IntPtr p_searchData, Point FrameOffset, string FrameXpath)
        {
            WebElement r;

            if (elem != null)
            {
                r.TagName = elem.TagName;
                r.Text = elem.Text;
                r.Enabled = elem.Enabled;
                r.Selected = elem.Selected;
                // FrameOffset, computed by FindElementFromPoint, moves the in-frame location into
                // top-document coordinates; width and height are unchanged.
                r.LocationX = elem.Location.X + FrameOffset.x;
                r.LocationY = elem.Location.Y + FrameOffset.y;
                r.Width = elem.Size.Width;
                r.Height = elem.Size.Height;
                r.Displayed = elem.Displayed;
                r.TypeStr = elem.GetAttribute("type");

                string xpathElem;
                if (useid)
                {
                    xpathElem = (string)((IJavaScriptExecutor)this.driver).ExecuteScript(GET_XPATH_SCRIPT, new Object[] { elem });
                }
                else
                {
                    xpathElem = (string)((IJavaScriptExecutor)this.driver).ExecuteScript(GET_XPATH_SCRIPT_STRUCT, new Object[] { elem });
                }
                r.XPath = FrameXpath + xpathElem;
            }
            else
            {
                r = new WebElement();
            }
            Marshal.StructureToPtr(r, p_searchData, true);
        }

        // 表示しているページの横スクロール量を取得
        protected virtual object GetScrollLeft()
        {
            string script;

            script = @"
    var left;
  left = document.documentElement.scrollLeft;
  return left;";
            // Returns the raw script result, usually a boxed number, which callers pass to
            // Convert.ToInt32. A script error propagates to the caller's catch.
            return ((IJavaScriptExecutor)this.driver).ExecuteScript(script);
        }

        // 表示しているページの縦スクロール量を取得
        protected virtual object GetScrollTop()
        {
            string script;

            script = @"
    var top;
  top = document.documentElement.scrollTop;
  return top;";
            // Vertical counterpart of GetScrollLeft, read from the root element of the current
            // document.
            return ((IJavaScriptExecutor)this.driver).ExecuteScript(script);
        }

        // frame内の横スクロール量を取得
        protected virtual object GetFrameScrollLeft()
        {
            string script;

            script = @"
    var left;
  left = document.documentElement.scrollLeft + document.body.scrollLeft;
  return left;";
            // Adding the body and root element offsets covers documents where the body, not the
            // root element, holds the scroll. FindElementFromPoint reads this before and after
            // each frame switch.
            return ((IJavaScriptExecutor)this.driver).ExecuteScript(script);
        }

        // frame内の縦スクロール量を取得
        protected virtual object GetFrameScrollTop()
        {
            string script;

            script = @"
    var top;
  top = document.documentElement.scrollTop + document.body.scrollTop;
  return top;";
            // Vertical counterpart of GetFrameScrollLeft, used the same way by
            // FindElementFromPoint.
            return ((IJavaScriptExecutor)this.driver).ExecuteScript(script);
        }

        // レジストリから該当ブラウザのバスを取得する
        protected string GetBrowserPath(string regKey)
        {
            try
            {
                // regKey is a path under HKEY_LOCAL_MACHINE. The key's default value is read, and
                // using disposes the key handle.
                using (RegistryKey reg = Registry.LocalMachine.OpenSubKey(regKey))
                {

                    // A missing key makes OpenSubKey return null, so this line throws
                    // NullReferenceException. The catch turns that into an empty string, the same
                    // result as an empty or absent default value.
                    string result = (string)reg.GetValue("");

                    if (!string.IsNullOrEmpty(result))
                    {

                       return result;
                    }

                    return string.Empty;
                }
            }
            catch (NullReferenceException)
            {
                return string.Empty;
            }
        }

        // 遷移先が表示されるまで待機
        protected void WaitForNavigete(string url)
        {
            // Polls for up to 10 seconds. WebDriverWait ignores NotFoundException while polling,
            // and on timeout throws WebDriverTimeoutException, which Navigate and TabOpen catch
            // and report as false.
            var wait = new OpenQA.Selenium.Support.UI.WebDriverWait(driver, TimeSpan.FromSeconds(10));
            // The condition checks only that a root html element exists in the current context.
            wait.Until(d => d.FindElement(By.XPath("html")));
        }

        #endregion
    }
}
