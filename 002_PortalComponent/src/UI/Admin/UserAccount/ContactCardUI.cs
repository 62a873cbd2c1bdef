/*
 * Builds and reads back an admin settings form for a contact card display. Render emits a four-row
 * table holding a user list, a column count and two style sheet texts, framed by a header grid and
 * a footer grid. The values live in four fields set by the constructors or properties.
 * BuildStoredProcedureParameterValues reloads all four from the posted form, so a later Render
 * shows what was submitted, but it returns only the user list in its PortalHashTable.
 */
namespace PortalComponent.UI.Admin.UserAccount
{
  using System;
  using System.Collections;
  using System.Text;
  using System.Web;
  using System.Web.UI.WebControls;


  using PortalComponent.UI.PortalInput;
  using PortalComponent.UI.PortalDataPresentation;

  public class ContactCardUI : PortalComponentBase
  {
    private string mClientImagesLogicalPath = "";
    private string mUsers = "";
    /// <summary>
    /// Column count, starting at 1; reading the form never lets it drop below 1.
    /// </summary>
    private int mCols = 1;
    private string mStyleSheet = "";
    private string mStyleSheetDetail = "";

    //---------- Public member (field) ----------

    public string ClientImagesLogicalPath { get { return mClientImagesLogicalPath; } set { mClientImagesLogicalPath = value; } }
    public string Users { get { return mUsers; } set { mUsers = value; } }
    public int Cols { get { return mCols; } set { mCols = value; } }
    public string StyleSheet { get { return mStyleSheet; } set { mStyleSheet = value; } }
    public string StyleSheetDetail { get { return mStyleSheetDetail; } set { mStyleSheetDetail = value; } }

    //---------- Constructor ----------

    public ContactCardUI()
    {
    }

    public ContactCardUI(string pUserName)
    {
      this.UserName = pUserName;
    }

    /// <summary>
    /// Each longer constructor runs the shorter one first. UserName is therefore set before
    /// BaseUrl, and BaseUrl and the image path are set before the four form values.
    /// </summary>
    public ContactCardUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath)
      : this(pUserName)
    {
      this.BaseUrl = pBaseUrl;
      mClientImagesLogicalPath = pClientImagesLogicalPath;
    }

    public ContactCardUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, string pUsers, int pCols, string pStyleSheet, string pStyleSheetDetail)
      : this(pUserName, pBaseUrl, pClientImagesLogicalPath)
    {
      mUsers = pUsers;
      mCols = pCols;
      mStyleSheet = pStyleSheet;
      mStyleSheetDetail = pStyleSheetDetail;
    }

    //---------- Public member method ----------

    //--------------------
    /// <summary><b>담당자 입력 화면을 조립한다</b></summary>
    /// <returns>HTML 내용</returns>
    //--------------------
    public string Render(PageModeEnum pPageMode)
    {
      string lHtml = "";

      StringBuilder lSource = new StringBuilder("");

      try
      {
        lSource.Append("<a name='UiBookmark' id='UiBookmark'></a>");

        // One PortalInput serves every row: each row adds a caption cell and an input cell, and
        // then its Render output is appended inside that row's tr.
        PortalInput lExternalObject = new PortalInput();

        PortalRoundCornerGrid lFrameHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, CommonHelper.GetResourceString("ContactCardUI_CS_Render_Header", "选项"));
        lSource.Append(lFrameHeader.Render());

        lSource.AppendFormat("<table {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

        lSource.Append("<tr>\n");
        lExternalObject.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ContactCardUI_CS_Render_Users", "用户列表"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
        lExternalObject.AddTextArea(new PortalTextArea("Users", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mUsers));
        lSource.Append(lExternalObject.Render());
        lSource.Append("</tr>\n");

        lSource.Append("<tr>\n");
        lExternalObject.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ContactCardUI_CS_Render_Cols", "显示列数"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
        // Cols is shown as text through ToString, so 3 becomes "3";
        // BuildStoredProcedureParameterValues parses it back from the form.
        lExternalObject.AddTextBox(new PortalTextBox("Cols", "GridNormalTextBox", "100%", true, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mCols.ToString()));
        lSource.Append(lExternalObject.Render());
        lSource.Append("</tr>\n");

        lSource.Append("<tr>\n");
        lExternalObject.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ContactCardUI_CS_Render_StyleSheet", "CSS 式样"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
        lExternalObject.AddTextArea(new PortalTextArea("StyleSheet", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mStyleSheet));
        lSource.Append(lExternalObject.Render());
        lSource.Append("</tr>\n");

        lSource.Append("<tr>\n");
        lExternalObject.AddCaption(new PortalCaption(CommonHelper.GetResourceString("ContactCardUI_CS_Render_StyleSheetDetail", "细节 CSS 式样"), new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
        lExternalObject.AddTextArea(new PortalTextArea("StyleSheetDetail", "GridNormalTextBox", "100%", 4, 40, new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), mStyleSheetDetail));
        lSource.Append(lExternalObject.Render());
        lSource.Append("</tr>\n");
        lSource.Append("</table>\n");

        PortalRoundCornerGrid lFrameFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, CommonHelper.GetResourceString("ContactCardUI_CS_Render_Description", "说明"));
        lSource.Append(lFrameFooter.Render());

        //== Output Start

        lHtml = lSource.ToString();

        //== Output End
      }
      catch (Exception e)
      {
        // Exceptions propagate to the caller, so no partial HTML is returned.
        lHtml = "";
        throw e;
      }

      return lHtml;
    }

    //--------------------
    /// <summary><b>담당자 입력 화면을 조립한다</b></summary>
    /// <returns>HTML 내용</returns>
    //--------------------
    public string Render()
    {
      // The parameterless form renders with PageModeEnum.Input.
      return this.Render(PageModeEnum.Input);
    }

    //--------------------
    /// <summary><b>ContactCard 의 파라메터값을 조립한다</b></summary>
    /// <returns>Hashtable 전달할 값</returns>
    //--------------------
    public PortalHashTable BuildStoredProcedureParameterValues()
    {
      // Needs a request in progress, since the posted form comes from HttpContext.Current.
      HttpRequest lRequest = HttpContext.Current.Request as HttpRequest;

      PortalHashTable lHashTable = new PortalHashTable();

      string lUsers = mUsers;
      int lCols = mCols;
      string lStyleSheet = mStyleSheet;
      string lStyleSheetDetail = mStyleSheetDetail;

      // The posted keys are the input names from Render with a text prefix. Text values are
      // trimmed after ReplaceNullString, and Cols goes through ReplaceNullInt with 1 as the
      // fallback.
      lUsers = CommonHelper.ReplaceNullString(lRequest.Form["textUsers"]).Trim();
      lCols = CommonHelper.ReplaceNullInt(lRequest.Form["textCols"], 1);
      lStyleSheet = CommonHelper.ReplaceNullString(lRequest.Form["textStyleSheet"]).Trim();
      lStyleSheetDetail = CommonHelper.ReplaceNullString(lRequest.Form["textStyleSheetDetail"]).Trim();

      // A posted 0 or -2 becomes 1, while 4 stays 4.
      if (lCols < 1) { lCols = 1; }

      // All four fields take the posted values, so the next Render shows the submission again.
      // StyleSheetDetail is set through its property, whose setter only assigns the field.
      mUsers = lUsers;
      mCols = lCols;
      mStyleSheet = lStyleSheet;
      this.StyleSheetDetail = lStyleSheetDetail;

      // Only Users goes into the returned table; Cols and the two style sheets are kept only on
      // the instance.
      lHashTable.Add("Users", lUsers);

      return lHashTable;
    }

    //--------------------
    /// <summary><b>데이터바인드</b></summary>
    //--------------------
    public void DataBind()
    {
      try
      {
      }
      catch (Exception e)
      {
        throw e;
      }
    }
  }
}
