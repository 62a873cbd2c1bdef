/*
 * Builds HTML markup strings for portal form inputs and reads numeric metadata from FLV video
 * files. Text boxes and text areas first build their own element markup. They then pass it to an
 * optional PortalTableElement, which wraps it in a td cell or writes only the opening or closing
 * half, so several inputs can share one cell. Validator objects carry a regular expression, a
 * target name and a message, which the text box writes into a client-side onblur call; the
 * validator subclasses only fix the pattern and message given to the base. Each Render trims its
 * stored string fields in place before formatting. FlvFile reads a block of bytes at a fixed
 * offset and pulls named eight-byte numbers out of it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;
using System.Drawing.Imaging;

namespace PortalComponent
{
    #region UI.PortalInput

    namespace UI.PortalInput
    {
        // PortalTableElement
        #region PortalTableElement

        public class PortalTableElement : PortalComponentBase
        {
            #region properties

            /// <summary>
            /// Holds the markup settings for one table cell around content passed to Render. Each
            /// string field here must be non-null when Render runs, because Render calls Trim on it
            /// and stores the trimmed result back, so the trimming also persists into later calls.
            /// Class becomes a class attribute only when it is non-empty after trimming.
            /// </summary>
            private string mClass = "";
            public string Class
            {
                get { return mClass; }
                set { mClass = value; }
            }
            /// <summary>
            /// Written as a width attribute, not as a style, and only when non-empty after
            /// trimming; a value such as "30%" is passed through as given.
            /// </summary>
            private string mWidth = "";
            public string Width
            {
                get { return mWidth; }
                set { mWidth = value; }
            }
            /// <summary>
            /// Only values above zero produce a colspan attribute, so the default 0 or any negative
            /// count leaves it out.
            /// </summary>
            private int mColSpan = 0;
            public int ColSpan
            {
                get { return mColSpan; }
                set { mColSpan = value; }
            }
            /// <summary>
            /// Inserted into the opening td tag verbatim after trimming, so it must hold complete
            /// attributes written out by the caller.
            /// </summary>
            private string mMiscProperty = "";
            public string MiscProperty
            {
                get { return mMiscProperty; }
                set { mMiscProperty = value; }
            }
            /// <summary>
            /// Selects which part of the cell Render writes. The default CellOpen emits the opening
            /// tag and the content but no closing tag, which a later element rendered with
            /// CellClose is expected to supply.
            /// </summary>
            private TalnodorCellOpenCloseEnum mTalnodorCellOpenCloseEnum = TalnodorCellOpenCloseEnum.CellOpen;
            public TalnodorCellOpenCloseEnum TalnodorCellOpenCloseEnum
            {
                get { return mTalnodorCellOpenCloseEnum; }
                set { mTalnodorCellOpenCloseEnum = value; }
            }
            /// <summary>
            /// When non-empty, the style attribute comes from
            /// CommonHelper.TableCellBorderWidthStyle instead of the plain nowrap style.
            /// </summary>
            private string mBorder = "";
            public string Border
            {
                get { return mBorder; }
                set { mBorder = value; }
            }
            /// <summary>
            /// Defaults to true, so cells keep their content on one line unless the setter or one
            /// of the overloads ending in a bool turns it off.
            /// </summary>
            private bool mNowrap = true;
            public bool Nowrap
            {
                get { return mNowrap; }
                set { mNowrap = value; }
            }
            #endregion

            #region methods

            /// <summary>
            /// Leaves every field at its default: empty strings, no colspan, CellOpen and nowrap
            /// on.
            /// </summary>
            public PortalTableElement() { }
            /// <summary>
            /// Most other constructors chain back here, directly or through another overload, so
            /// class and cell state are set first and the rest is layered on afterwards.
            /// </summary>
            public PortalTableElement(string pClass, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum)
            {
                mClass = pClass;
                mTalnodorCellOpenCloseEnum = pTalnodorCellOpenCloseEnum;
            }
            
            /// <summary>
            /// In these overloads a string placed after the state argument is the border. Strings
            /// before it are, in order, class, width and the extra attributes, and width and
            /// colspan are told apart by type (string versus int).
            /// </summary>
            public PortalTableElement(string pClass, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder)
                : this(pClass, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
            }

            public PortalTableElement(string pClass, string pWidth, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum)
                : this(pClass, pTalnodorCellOpenCloseEnum)
            {
                mWidth = pWidth;
            }

            public PortalTableElement(string pClass, string pWidth, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder)
                : this(pClass, pWidth, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
            }

            /// <summary>
            /// An int argument is the colspan, whether it directly follows the class or follows the
            /// width.
            /// </summary>
            public PortalTableElement(string pClass, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum)
                : this(pClass, pTalnodorCellOpenCloseEnum)
            {
                mColSpan = pColSpan;
            }
            
            public PortalTableElement(string pClass, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder)
                : this(pClass, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
            }

            public PortalTableElement(string pClass, string pWidth, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum)
                : this(pClass, pWidth, pTalnodorCellOpenCloseEnum)
            {
                mColSpan = pColSpan;
            }
            
            public PortalTableElement(string pClass, string pWidth, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder)
                : this(pClass, pWidth, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
            }

            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum)
                : this(pClass, pWidth, pTalnodorCellOpenCloseEnum)
            {
                mMiscProperty = pMiscProperty;
            }
            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder)
                : this(pClass, pWidth, pMiscProperty, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
            }

            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum)
                : this(pClass, pWidth, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mMiscProperty = pMiscProperty;
            }  
            
            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder)
                : this(pClass, pWidth, pMiscProperty, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
            }

            /// <summary>
            /// Sets its three fields itself rather than chaining; the overloads that follow chain
            /// as before and then also store the nowrap flag.
            /// </summary>
            public PortalTableElement(string pClass, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, bool pNowrap)
            {
                mClass = pClass;
                mTalnodorCellOpenCloseEnum = pTalnodorCellOpenCloseEnum;
                mNowrap = pNowrap;
            }
            public PortalTableElement(string pClass, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder, bool pNowrap)
                : this(pClass, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
                mNowrap = pNowrap;
            }

            public PortalTableElement(string pClass, string pWidth, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, bool pNowrap)
                : this(pClass, pTalnodorCellOpenCloseEnum)
            {
                mWidth = pWidth;
                mNowrap = pNowrap;
            }
            public PortalTableElement(string pClass, string pWidth, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder, bool pNowrap)
                : this(pClass, pWidth, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
                mNowrap = pNowrap;
            }

            public PortalTableElement(string pClass, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, bool pNowrap)
                : this(pClass, pTalnodorCellOpenCloseEnum)
            {
                mColSpan = pColSpan;
                mNowrap = pNowrap;
            }
            public PortalTableElement(string pClass, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder, bool pNowrap)
                : this(pClass, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
                mNowrap = pNowrap;
            }

            public PortalTableElement(string pClass, string pWidth, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, bool pNowrap)
                : this(pClass, pWidth, pTalnodorCellOpenCloseEnum)
            {
                mColSpan = pColSpan;
                mNowrap = pNowrap;
            }
            public PortalTableElement(string pClass, string pWidth, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder, bool pNowrap)
                : this(pClass, pWidth, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
                mNowrap = pNowrap;
            }
       
            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, bool pNowrap)
                : this(pClass, pWidth, pTalnodorCellOpenCloseEnum)
            {
                mMiscProperty = pMiscProperty;
                mNowrap = pNowrap;
            }
            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder, bool pNowrap)
                : this(pClass, pWidth, pMiscProperty, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
                mNowrap = pNowrap;
            }

            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, bool pNowrap)
                : this(pClass, pWidth, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mMiscProperty = pMiscProperty;
                mNowrap = pNowrap;
            }
            public PortalTableElement(string pClass, string pWidth, string pMiscProperty, int pColSpan, TalnodorCellOpenCloseEnum pTalnodorCellOpenCloseEnum, string pBorder, bool pNowrap)
                : this(pClass, pWidth, pMiscProperty, pColSpan, pTalnodorCellOpenCloseEnum)
            {
                mBorder = pBorder;
                mNowrap = pNowrap;
            }
            
            /// <summary>
            /// Returns cell markup around pInputControl, which is inserted as given without
            /// escaping. Attributes that came out empty still take their slot in the format,
            /// leaving extra spaces in the tag but no empty attributes.
            /// </summary>
            public string Render(string pInputControl)
            {
                StringBuilder mPortalTableElementRender = new StringBuilder("");
                string mClassFormat = "";
                string mWidthFormat = "";
                string mColSpanFormat = "";
                string mNowrapFormat = "";

                // Trimming writes back into the fields, so a null field throws a
                // NullReferenceException here before any markup is built.
                mClass = mClass.Trim();
                mWidth = mWidth.Trim();
                mMiscProperty = mMiscProperty.Trim();
                mBorder = mBorder.Trim();
                
                if (mClass.Length != 0)
                    mClassFormat = string.Format("class='{0}'", mClass);
                if (mWidth.Length != 0)
                    mWidthFormat = string.Format("width='{0}'", mWidth);
                if (mColSpan > 0)
                    mColSpanFormat = string.Format("colspan='{0}'", mColSpan);

                // There are three style outcomes. With a border, the nowrap declaration is passed
                // to the helper as extra text only when Nowrap is on. Without a border, nowrap
                // alone yields a style attribute. With neither, no style is written.
                if (mBorder.Length != 0)
                {
                    if (mNowrap)
                        mNowrapFormat = CommonHelper.TableCellBorderWidthStyle(mBorder, "white-space:nowrap;");
                    else
                        mNowrapFormat = CommonHelper.TableCellBorderWidthStyle(mBorder);
                }
                else if (mNowrap)
                    mNowrapFormat = " style='white-space:nowrap;' ";

                // For Class "lbl", Width "20%", ColSpan 2, no border and nowrap on,
                // CellOpenAndClose gives a td carrying class='lbl' width='20%' colspan='2'
                // style='white-space:nowrap;', then a newline, the content, </td> and two
                // newlines. CellOpen gives the same without the closing tag, and CellClose gives
                // only the content followed by </td>.
                switch (mTalnodorCellOpenCloseEnum)
                {
                    case TalnodorCellOpenCloseEnum.CellOpen:
                        mPortalTableElementRender.AppendFormat("<td {0} {1} {2} {3} {4}>\n{5}",
                            mClassFormat, mWidthFormat, mColSpanFormat, mMiscProperty, mNowrapFormat, pInputControl);
                        break;

                    // Every attribute is ignored here, since the opening tag was written by an
                    // earlier element rendered with CellOpen.
                    case TalnodorCellOpenCloseEnum.CellClose:
                        mPortalTableElementRender.AppendFormat("{0}</td>\n",
                            pInputControl);
                        break;

                    // Any value not matched above, including an undefined enum value, falls
                    // through to the full open-and-close form.
                    default:
                    case TalnodorCellOpenCloseEnum.CellOpenAndClose:
                        mPortalTableElementRender.AppendFormat("<td {0} {1} {2} {3} {4}>\n{5}</td>\n\n",
                            mClassFormat, mWidthFormat, mColSpanFormat, mMiscProperty, mNowrapFormat, pInputControl);
                        break;
                }
                return mPortalTableElementRender.ToString();
            }
            #endregion
        }
        #endregion

        // PortalTextArea
        #region PortalTextArea

        public class PortalTextArea : PortalComponentBase
        {
            #region properties

            /// <summary>
            /// Base of the element's name and id, which Render prefixes with "text", so Name "memo"
            /// yields name and id "textmemo".
            /// </summary>
            private string mName = "";
            public string Name
            {
                get { return mName; }
                set { mName = value; }
            }

            /// <summary>
            /// Gives the same "text"-prefixed string Render writes as name and id, so client script
            /// can address the element. It reads the field as stored, so it matches the rendered id
            /// exactly only once Name has no surrounding spaces, which Render ensures by trimming.
            /// </summary>
            public string ClientSideName
            {
                get { return string.Format("text{0}", mName); }
            }

            /// <summary>
            /// Always written as a class attribute, even when empty, unlike the table cell, which
            /// omits an empty class.
            /// </summary>
            private string mClass = "";
            public string Class
            {
                get { return mClass; }
                set { mClass = value; }
            }
            /// <summary>
            /// A non-empty width becomes an inline style width, while PortalTableElement writes
            /// width as a plain attribute.
            /// </summary>
            private string mWidth = "";
            public string Width
            {
                get { return mWidth; }
                set { mWidth = value; }
            }
            /// <summary>
            /// Together with Cols, gives a default size of 2 rows by 40 columns, written as the
            /// rows and cols attributes.
            /// </summary>
            private int mRows = 2;
            public int Rows
            {
                get { return mRows; }
                set { mRows = value; }
            }
            private int mCols = 40;
            public int Cols
            {
                get { return mCols; }
                set { mCols = value; }
            }
            /// <summary>
            /// Inserted into the tag verbatim after trimming, so the caller writes the whole
            /// attribute, for example a complete onchange handler.
            /// </summary>
            private string mClientSideEvent = "";
            public string ClientSideEvent
            {
                get { return mClientSideEvent; }
                set { mClientSideEvent = value; }
            }
            private string mMiscProperty = "";
            public string MiscProperty
            {
                get { return mMiscProperty; }
                set { mMiscProperty = value; }
            }
            /// <summary>
            /// When set, Render passes the finished textarea markup to this element so that it
            /// lands inside, or at the edge of, a td. When null, the markup is returned bare.
            /// </summary>
            private PortalTableElement mPortalTableElement = null;
            public PortalTableElement PortalTableElement
            {
                get { return mPortalTableElement; }
                set { mPortalTableElement = value; }
            }
            /// <summary>
            /// Becomes the text between the textarea tags after HTML escaping, so a value
            /// containing &lt; or &amp; is shown as text rather than parsed as markup.
            /// </summary>
            private string mPostBackValue = "";
            public string PostBackValue
            {
                get { return mPostBackValue; }
                set { mPostBackValue = value; }
            }
            #endregion

            #region methods

            public PortalTextArea() { }

            /// <summary>
            /// All other constructors chain to this one, so name, class, width, rows and cols are
            /// always assigned. The later overloads add the table element, client event, extra
            /// attributes or post-back value, told apart by argument type and position.
            /// </summary>
            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols)
            {
                mName = pName;
                mClass = pClass;
                mWidth = pWidth;
                mRows = pRows;
                mCols = pCols;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pRows, pCols)
            {
                mPortalTableElement = pPortalTableElement;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, string pPostBackValue)
                : this(pName, pClass, pWidth, pRows, pCols)
            {
                mPostBackValue = pPostBackValue;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, string pClientSideEvent, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pRows, pCols, pPortalTableElement)
            {
                mClientSideEvent = pClientSideEvent;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, string pClientSideEvent, string pPostBackValue)
                : this(pName, pClass, pWidth, pRows, pCols, pPostBackValue)
            {
                mClientSideEvent = pClientSideEvent;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pRows, pCols, pPortalTableElement)
            {
                mPostBackValue = pPostBackValue;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pRows, pCols, pClientSideEvent, pPortalTableElement)
            {
                mMiscProperty = pMiscProperty;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, string pClientSideEvent, string pMiscProperty, string pPostBackValue)
                : this(pName, pClass, pWidth, pRows, pCols, pClientSideEvent, pPostBackValue)
            {
                mMiscProperty = pMiscProperty;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, string pClientSideEvent, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pRows, pCols, pPortalTableElement, pPostBackValue)
            {
                mClientSideEvent = pClientSideEvent;
            }

            public PortalTextArea(string pName, string pClass, string pWidth, int pRows, int pCols, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pRows, pCols, pClientSideEvent, pMiscProperty, pPortalTableElement)
            {
                mPostBackValue = pPostBackValue;
            }

            /// <summary>
            /// pCheckBox2AutoCheck is optional. When it is given, each keyup calls the client
            /// function CheckBoxAutoCheck with that checkbox's client-side name and the textarea
            /// itself; when it is null, no keyup handler is written.
            /// </summary>
            public string Render(PortalCheckBox pCheckBox2AutoCheck)
            {
                StringBuilder mPortalTextAreaRender = new StringBuilder("");
                StringBuilder mTextArea = new StringBuilder("");
                string mWidthStyle = "";
                string mCheckBox2AutoCheckFormat = "";

                mName = mName.Trim();
                mClass = mClass.Trim();
                mWidth = mWidth.Trim();
                mClientSideEvent = mClientSideEvent.Trim();
                mMiscProperty = mMiscProperty.Trim();
                // The post-back value goes through CommonHelper.ReplaceNullString before trimming.
                // The fields above are trimmed directly and so must not be null.
                mPostBackValue = CommonHelper.ReplaceNullString(mPostBackValue).Trim();

                if (mWidth.Length != 0)
                    mWidthStyle = string.Format("style='width:{0};'", mWidth);

                if (pCheckBox2AutoCheck != null)
                    mCheckBox2AutoCheckFormat = string.Format("onkeyup='javascript:CheckBoxAutoCheck({0},this)'", pCheckBox2AutoCheck.ClientSideName);

                // Slots in order are class, name (twice, as name and id), rows, cols, width style,
                // client event, extra attributes, auto-check handler and the escaped content.
                // Empty optional slots leave only spaces.
                mTextArea.AppendFormat("<textarea class='{0}' name='text{1}' id='text{1}' rows='{2}' cols='{3}' {4} {5} {6} {7}>{8}</textarea>",
                    mClass, mName, mRows.ToString(), mCols.ToString(), mWidthStyle, mClientSideEvent, mMiscProperty, mCheckBox2AutoCheckFormat, CommonHelper.HtmlEscape(mPostBackValue));

                if (mPortalTableElement != null)
                    mPortalTextAreaRender.Append(mPortalTableElement.Render(mTextArea.ToString()));
                else
                    mPortalTextAreaRender.Append(mTextArea.ToString());
                return mPortalTextAreaRender.ToString();
            }
            #endregion
        }
        #endregion

        // PortalTextBox
        #region PortalTextBox

        public class PortalTextBox : PortalComponentBase
        {
            #region properties

            /// <summary>
            /// Prefixed with "text" for the rendered name and id, so Name "qty" yields "textqty",
            /// the same string ClientSideName returns.
            /// </summary>
            private string mName = "";
            public string Name
            {
                get { return mName; }
                set { mName = value; }
            }

            public string ClientSideName
            {
                get { return string.Format("text{0}", mName); }
            }

            private string mClass = "";
            public string Class
            {
                get { return mClass; }
                set { mClass = value; }
            }
            private string mWidth = "";
            public string Width
            {
                get { return mWidth; }
                set { mWidth = value; }
            }
            /// <summary>
            /// Render always writes an onkeydown handler calling CharactorNumberInputValidate with
            /// this flag as true or false. Any restriction on keys is therefore left to that client
            /// function rather than checked here.
            /// </summary>
            private bool mNumberOnly = false;
            public bool NumberOnly
            {
                get { return mNumberOnly; }
                set { mNumberOnly = value; }
            }
            private string mClientSideEvent = "";
            public string ClientSideEvent
            {
                get { return mClientSideEvent; }
                set { mClientSideEvent = value; }
            }
            private string mMiscProperty = "";
            public string MiscProperty
            {
                get { return mMiscProperty; }
                set { mMiscProperty = value; }
            }
            /// <summary>
            /// Optional. When set, Render adds an onblur handler that tests the entered value
            /// against its pattern. The constructors accept only the concrete PortalValidator,
            /// while the setter takes any IPortalValidator.
            /// </summary>
            private IPortalValidator mPortalValidator = null;
            public IPortalValidator PortalValidator
            {
                get { return mPortalValidator; }
                set { mPortalValidator = value; }
            }
            private PortalTableElement mPortalTableElement = null;
            public PortalTableElement PortalTableElement
            {
                get { return mPortalTableElement; }
                set { mPortalTableElement = value; }
            }
            /// <summary>
            /// Written as an HTML-escaped value attribute, and only when non-empty after trimming,
            /// so an empty value produces no value attribute at all.
            /// </summary>
            private string mPostBackValue = "";
            public string PostBackValue
            {
                get { return mPostBackValue; }
                set { mPostBackValue = value; }
            }
            #endregion

            #region methods

            public PortalTextBox() { }

            /// <summary>
            /// Root of the constructor chain. The overloads add a number-only flag, validator,
            /// table element, client event, extra attributes or post-back value, told apart by type
            /// and order. Two strings after the width are client event then post-back value; three
            /// are client event, extra attributes and post-back value.
            /// </summary>
            public PortalTextBox(string pName, string pClass, string pWidth)
            {
                mName = pName;
                mClass = pClass;
                mWidth = pWidth;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, PortalValidator pPortalValidator)
                : this(pName, pClass, pWidth)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly)
                : this(pName, pClass, pWidth)
            {
                mNumberOnly = pNumberOnly;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, PortalValidator pPortalValidator)
                : this(pName, pClass, pWidth, pNumberOnly)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth)
            {
                mPortalTableElement = pPortalTableElement;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pPortalTableElement)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, string pPostBackValue)
                : this(pName, pClass, pWidth)
            {
                mPostBackValue = pPostBackValue;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, PortalValidator pPortalValidator, string pPostBackValue)
                : this(pName, pClass, pWidth, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pNumberOnly)
            {
                mPortalTableElement = pPortalTableElement;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pNumberOnly, pPortalTableElement)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pPostBackValue)
            {
                mPortalTableElement = pPortalTableElement;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pPortalTableElement, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly)
            {
                mPostBackValue = pPostBackValue;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, PortalValidator pPortalValidator, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, string pClientSideEvent, string pPostBackValue)
                : this(pName, pClass, pWidth, pPostBackValue)
            {
                mClientSideEvent = pClientSideEvent;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, string pClientSideEvent, PortalValidator pPortalValidator, string pPostBackValue)
                : this(pName, pClass, pWidth, pClientSideEvent, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pPostBackValue)
                : this(pName, pClass, pWidth, pClientSideEvent, pPostBackValue)
            {
                mNumberOnly = pNumberOnly;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, PortalValidator pPortalValidator, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly, pPostBackValue)
            {
                mPortalTableElement = pPortalTableElement;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly, pPortalTableElement, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, string pClientSideEvent, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pClientSideEvent, pPostBackValue)
            {
                mPortalTableElement = pPortalTableElement;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, string pClientSideEvent, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pClientSideEvent, pPortalTableElement, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            /// <summary>
            /// Passes an empty post-back value to the overload it chains to, so a text box built
            /// this way starts with no value attribute.
            /// </summary>
            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, "")
            {
                mMiscProperty = pMiscProperty;
                mPortalTableElement = pPortalTableElement;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement)
                : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, pMiscProperty, pPortalTableElement)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, pPostBackValue)
            {
                mMiscProperty = pMiscProperty;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, PortalValidator pPortalValidator, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, pMiscProperty, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pClientSideEvent, pPortalTableElement, pPostBackValue)
            {
                mMiscProperty = pMiscProperty;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, string pClientSideEvent, string pMiscProperty, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pClientSideEvent, pMiscProperty, pPortalTableElement, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pClientSideEvent, pMiscProperty, pPortalTableElement, pPostBackValue)
            {
                mNumberOnly = pNumberOnly;
            }

            public PortalTextBox(string pName, string pClass, string pWidth, bool pNumberOnly, string pClientSideEvent, string pMiscProperty, PortalValidator pPortalValidator, PortalTableElement pPortalTableElement, string pPostBackValue)
                : this(pName, pClass, pWidth, pNumberOnly, pClientSideEvent, pMiscProperty, pPortalTableElement, pPostBackValue)
            {
                mPortalValidator = pPortalValidator;
            }

            /// <summary>
            /// Builds the input tag, then wraps it with the table element when one is set.
            /// pCheckBox2AutoCheck works as in PortalTextArea: when given, keyup calls
            /// CheckBoxAutoCheck with that checkbox's client-side name and this input.
            /// </summary>
            public string Render(PortalCheckBox pCheckBox2AutoCheck)
            {
                StringBuilder mPortalTextBoxRender = new StringBuilder("");
                StringBuilder mTextBox = new StringBuilder("");
                string mWidthFormat = "";
                string mPostBackValueFormat = "";
                string mNumberOnlyFormat = "";
                string mCheckBox2AutoCheckFormat = "";

                mName = mName.Trim();
                mClass = mClass.Trim();
                mWidth = mWidth.Trim();
                mClientSideEvent = mClientSideEvent.Trim();
                mMiscProperty = mMiscProperty.Trim();
                mPostBackValue = CommonHelper.ReplaceNullString(mPostBackValue).Trim();

                string mPortalValidatorFormat = "";
                // The pattern is placed between slashes as a JavaScript regex literal with the g
                // and i flags, so letters match without regard to case. The third argument is
                // TargetName, then fixed text, then the escaped Message. For
                // PortalMaxLengthValidator(50, "Title"), the handler tests /^[\s\S]{0,50}$/gi, and
                // the failure text starts with "Title".
                if (mPortalValidator != null)
                    mPortalValidatorFormat = string.Format(" onblur='javascript:RegularExpressionInputValidate(this,/{0}/gi,\"{1}输入验证失败：{2}\");' ",
                        mPortalValidator.RegularExpression, mPortalValidator.TargetName, CommonHelper.HtmlJavaScriptEscape(mPortalValidator.Message));
                if (mWidth.Length != 0)
                    mWidthFormat = string.Format("style='width:{0};'", mWidth);
                if (mPostBackValue.Length != 0)
                    mPostBackValueFormat = string.Format("value='{0}'", CommonHelper.HtmlEscape(mPostBackValue));
                // Both branches emit a handler, so the only difference is the true or false flag
                // passed to the client function.
                if (mNumberOnly)
                    mNumberOnlyFormat = "onkeydown='javascript:return CharactorNumberInputValidate(event,true);'";
                else
                    mNumberOnlyFormat = "onkeydown='javascript:return CharactorNumberInputValidate(event,false);' ";

                if (pCheckBox2AutoCheck != null)
                    mCheckBox2AutoCheckFormat = string.Format("onkeyup='javascript:CheckBoxAutoCheck({0},this)'", pCheckBox2AutoCheck.ClientSideName);

                // onfocus selects the whole current value. The remaining slots are width style,
                // client event, extra attributes, keydown handler, auto-check handler, value and
                // validator handler, in that order, and empty ones leave only spaces.
                mTextBox.AppendFormat("<input class='{0}' type='text' name='text{1}' id='text{1}' {2} {3} onfocus='javascript:this.select()' {4} {5} {6} {7} {8} />",
                    mClass, mName, mWidthFormat, mClientSideEvent, mMiscProperty, mNumberOnlyFormat, mCheckBox2AutoCheckFormat, mPostBackValueFormat, mPortalValidatorFormat);
                // Same wrapping rule as the text area: inside the table element's cell markup when
                // set, bare otherwise.
                if (mPortalTableElement != null)
                    mPortalTextBoxRender.Append(mPortalTableElement.Render(mTextBox.ToString()));
                else
                    mPortalTextBoxRender.Append(mTextBox.ToString());

                return mPortalTextBoxRender.ToString();
            }
            #endregion
        }
        #endregion

        // PortalValidator
        #region PortalValidators

        public class PortalValidator : IPortalValidator
        {
            /// <summary>
            /// Written unescaped at the front of the client-side failure text. It is empty by
            /// default, so the message then stands alone after the fixed text.
            /// </summary>
            private string mTargetName = "";
            public string TargetName
            {
                get { return mTargetName; }
                set { mTargetName = value; }
            }

            /// <summary>
            /// Used in the browser rather than in .NET, because the text box embeds it in a
            /// JavaScript regex literal with the g and i flags.
            /// </summary>
            private string mRegularExpression = "";
            public string RegularExpression
            {
                get { return mRegularExpression; }
                set { mRegularExpression = value; }
            }

            /// <summary>
            /// Escaped with CommonHelper.HtmlJavaScriptEscape before it is placed inside the quoted
            /// argument of the onblur call.
            /// </summary>
            private string mMessage = "";
            public string Message
            {
                get { return mMessage; }
                set { mMessage = value; }
            }

            /// <summary>
            /// The two-argument form leaves TargetName empty; the three-argument form chains here
            /// and then sets it.
            /// </summary>
            public PortalValidator(string pRegularExpression, string pMessage)
            {
                mRegularExpression = pRegularExpression;
                mMessage = pMessage;
            }
            public PortalValidator(string pTargetName, string pRegularExpression, string pMessage)
                : this(pRegularExpression, pMessage)
            {
                mTargetName = pTargetName;
            }
        }

        /// <summary>
        /// Accepts digits with an optional fractional part: "12", "12.5", ".5" and the empty string
        /// match, while "1." and "-3" do not. The overload with a name chains to the default
        /// pattern and then sets TargetName.
        /// </summary>
        public class PortalNumberValidator : PortalValidator, IPortalValidator
        {
            public PortalNumberValidator()
                : base("^[0-9]*(\\.[0-9]+)?$", "The Value Not Valid") { }
            public PortalNumberValidator(string pTargetName)
                : this()
            {
                this.TargetName = pTargetName;
            }
        }

        public class PortalEmailAddressValidator : PortalValidator, IPortalValidator
        {
            public PortalEmailAddressValidator()
                : base(@"^([\w\-\.]+@([a-zA-Z0-9\-]+\.)+[a-zA-Z]{2,4};?)+$", "Not Valid Email Address") { }
            public PortalEmailAddressValidator(string pTargetName)
                : this()
            {
                this.TargetName = pTargetName;
            }
        }

        public class PortalFileNameValidator : PortalValidator, IPortalValidator
        {
            /// <summary>
            /// The format call puts a double quote into the excluded set, so a name may not contain
            /// /, :, *, ?, ", &lt;, &gt; or |. It must also have a dot with at least one allowed
            /// character on each side: "report.pdf" and "a.b.c" pass, while "report" and ".pdf"
            /// fail.
            /// </summary>
            public PortalFileNameValidator()
                : base(string.Format(@"^[^\/:*?{0}<>|]+\.[^\/:*?{0}<>|]+$", @""""), "Not Valid File Name") { }
            public PortalFileNameValidator(string pTargetName)
                : this()
            {
                this.TargetName = pTargetName;
            }
        }

        public class PortalFolderNameValidator : PortalValidator, IPortalValidator
        {
            /// <summary>
            /// Excludes the same characters as the file-name pattern but needs no dot, so "docs"
            /// and "v1.2" pass while "a/b" fails.
            /// </summary>
            public PortalFolderNameValidator()
                : base(string.Format(@"^[^\/:*?{0}<>|]+$", @""""), "Not Valid Folder Name") { }
            public PortalFolderNameValidator(string pTargetName)
                : this()
            {
                this.TargetName = pTargetName;
            }
        }

        public class PortalMaxLengthValidator : PortalValidator, IPortalValidator
        {
            /// <summary>
            /// The pattern is built from pMaxLength: 50 gives ^[\s\S]{0,50}$, which matches any
            /// text of 0 to 50 characters, line breaks included.
            /// </summary>
            public PortalMaxLengthValidator(int pMaxLength)
                : base("^[\\s\\S]{0," + pMaxLength.ToString() + "}$", string.Format("The Maxium Length Shouldn't Be Over {0} Chars", pMaxLength)) { }
            public PortalMaxLengthValidator(int pMaxLength, string pTargetName)
                : this(pMaxLength)
            {
                this.TargetName = pTargetName;
            }
        }
        #endregion
    }
    #endregion

    #region UI.WebForm

    #region UI.WebVideo

    namespace UI.WebVideo
    {
        /// <summary>
        /// Reads video metadata through static helpers. GetFlvMetaInfo loads the bytes and checks
        /// for the metadata marker, and GetMetaDataDouble locates each key by its text.
        /// GetNextDouble and ByteArrayToDouble then turn the eight bytes after the key into a
        /// double.
        /// </summary>
        public class FlvFile
        {
            #region Get FLV Meta Info
            /// <summary>
            /// Returns null when the file does not exist. Otherwise it returns an FlvMetaInfo,
            /// unless opening the stream throws, because that call sits outside the try block.
            /// </summary>
            public static FlvMetaInfo GetFlvMetaInfo(string path)
            {
                FlvMetaInfo metaInfo = null;
                if (File.Exists(path))
                {
                    bool hasMetaData = false;
                    double duration = 0;
                    double width = 0;
                    double height = 0;
                    double videodatarate = 0;
                    double audiodatarate = 0;
                    double framerate = 0;

                    // FileShare.Read lets other readers keep the file open meanwhile. The stream
                    // is closed in the finally block whether or not parsing throws.
                    FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    // Any exception inside this block is swallowed. Values assigned before it
                    // remain, so hasMetaData can be true while the later numbers are still 0.
                    try
                    {

                        // Only the 1000 bytes starting at offset 27 are examined. A shorter file
                        // leaves the rest of the buffer zero, and any key lying beyond this window
                        // comes back as 0.
                        byte[] fileBytes = new byte[1000];
                        fs.Seek(27, SeekOrigin.Begin);
                        int byteLen = fs.Read(fileBytes, 0, 1000);
                        // Each byte becomes exactly one char, so a position found in the string is
                        // the same position in the byte array, which GetMetaDataDouble relies on.
                        string bytesToFile = ByteArrayToString(fileBytes);
                        // The string is always 1000 characters long, whatever the read returned,
                        // so this Substring stays in range. The marker must appear at the very
                        // start of the window.
                        string onMetaData = bytesToFile.Substring(0, 10);
                        if (onMetaData == "onMetaData")
                        {
                            hasMetaData = true;
                            duration = GetMetaDataDouble(fileBytes, bytesToFile, "duration");
                            width = GetMetaDataDouble(fileBytes, bytesToFile, "width");
                            height = GetMetaDataDouble(fileBytes, bytesToFile, "height");
                            videodatarate = GetMetaDataDouble(fileBytes, bytesToFile, "videodatarate");
                            audiodatarate = GetMetaDataDouble(fileBytes, bytesToFile, "audiodatarate");
                            framerate = GetMetaDataDouble(fileBytes, bytesToFile, "framerate");
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        fs.Close();
                    }
                    // Built in both branches, so a readable file without the marker still yields
                    // an object, with hasMetaData false and every number 0.
                    metaInfo = new FlvMetaInfo(hasMetaData, duration, width, height, videodatarate, audiodatarate, framerate);
                }
                return metaInfo;
            }

            /// <summary>
            /// The 8-byte value that follows the key name in the metadata text: it starts one byte after
            /// the name, so at the key's position plus its length plus one ("duration" gives +9). A key
            /// that is missing gives 0.
            /// </summary>
            private static double GetMetaDataDouble(byte[] pBytes, string pText, string pKey)
            {
                // IndexOf finds the first occurrence only, so if the key text appears earlier in
                // the window, that earlier position is used.
                int lPosition = pText.IndexOf(pKey);
                return lPosition < 0 ? 0 : GetNextDouble(pBytes, lPosition + pKey.Length + 1, 8);
            }

            /// <summary>
            /// The new stream starts at position 0, so seeking from Current is the same as seeking
            /// from the start. If fewer than length bytes remain, the tail of target stays zero
            /// instead of throwing.
            /// </summary>
            private static double GetNextDouble(byte[] b, int offset, int length)
            {
                MemoryStream ms = new MemoryStream(b);
                ms.Seek(offset, SeekOrigin.Current);
                byte[] target = new byte[length];
                int byteLen = ms.Read(target, 0, length);
                return ByteArrayToDouble(target, true);
            }

            /// <summary>
            /// Convert.ToChar maps byte n to char n, and the string is grown one char per byte, so
            /// 1000 bytes give a 1000-character string.
            /// </summary>
            private static string ByteArrayToString(byte[] bytes)
            {
                string actual = string.Empty;
                foreach (byte b in bytes)
                    actual += Convert.ToChar(b).ToString();
                return actual;
            }

            /// <summary>
            /// Reverses the caller's array in place before converting. The bytes are stored most
            /// significant first, while BitConverter on a little-endian machine reads least
            /// significant first. So stored bytes 40 59 00 00 00 00 00 00 come out as 100.0.
            /// </summary>
            private static double ByteArrayToDouble(byte[] bytes, bool readInReverse)
            {
                // Any other length throws, which is why GetNextDouble always allocates exactly
                // length bytes and GetMetaDataDouble passes 8.
                if (bytes.Length != 8)
                    throw new Exception("bytes must be exactly 8 in Length");

                if (readInReverse)
                    Array.Reverse(bytes);

                return BitConverter.ToDouble(bytes, 0);
            }
            #endregion
        }
    }
    #endregion 

    #endregion
}
