/*
 * Builds and processes a form for editing or searching user groups. The fields are the shared
 * state: DataBind loads them from the UserGroupSelect and UserGroupsSelect procedures,
 * BuildStoredProcedureParameterValues fills them from the posted form or the query string, and
 * Render writes them back into the inputs. One of the two loaders has to run before Render for
 * stored or posted values to show. In input modes Render also lists every user account from
 * UserAccountSelect as a checkbox, three accounts to a row, with current members pre-checked.
 * Render rethrows errors, unlike the overview renderer.
 */
using System;
using System.Text;
using System.Web;
using PortalComponent.UI.PortalInput;
using PortalComponent.UI.PortalDataPresentation;
using PortalComponent.BL.DataAccess;

namespace PortalComponent.UI.Admin.UserAccount
{
	/// <summary>
	/// UserGroupUI 的摘要说明。
	/// </summary>
	public class UserGroupUI : PortalComponentBase
	{
		private string mClientImagesLogicalPath = "";
		/// <summary>
		/// Key that DataBind compares with each row's ID column and passes to UserGroupsSelect; 0
		/// until a constructor or the setter supplies one.
		/// </summary>
		private int mUserGroupID = 0;
		private string mGroupName = "";
		/// <summary>
		/// Render checks the register-default box only when this is 1;
		/// BuildStoredProcedureParameterValues stores 1 when the box posts "on" and 2 otherwise.
		/// </summary>
		private int mRegisterDefault = 2;//1：参与；2：不参与（默认值）
		/// <summary>
		/// Comma-separated member names such as "u1,u2"; GroupMembersInterface matches each token
		/// against account names after trimming and lowercasing.
		/// </summary>
		private string mGroupMembers = "";
		/// <summary>
		/// Holds "&amp;GroupName=..." after the query, task-list, paging or order-by branch runs;
		/// the paging and order-by branches read GroupName back from the query string under this
		/// same key.
		/// </summary>
		private string mQueryPersistString = "";

		/// <summary>
		/// 客户端的图片相对路径，可以空串。例如：用户的表情符号相对路径。
		/// pClientImagesPath 如果不为空串，应该以"/"开头，以"/"结尾，例如"/testlogicalpath/testlogicalpath/Images/"。
		/// </summary>
		public string ClientImagesLogicalPath
		{
			get
			{
				return this.mClientImagesLogicalPath;
			}
			set
			{
				this.mClientImagesLogicalPath = value;
			}
		}
		public int UserGroupID
		{
			get
			{
				return this.mUserGroupID;
			}
			set
			{
				this.mUserGroupID = value;
			}
		}
		public string GroupName
		{
			get
			{
				return this.mGroupName;
			}
			set
			{
				this.mGroupName = value;
			}
		}
		public int RegisterDefault
		{
			get
			{
				return this.mRegisterDefault;
			}
			set
			{
				this.mRegisterDefault = value;
			}
		}
		public string GroupMembers
		{
			get
			{
				return this.mGroupMembers;
			}
			set
			{
				this.mGroupMembers = value;
			}
		}
		public string QueryPersistString
		{
			get
			{
				return this.mQueryPersistString;
			}
		}

		//状态成员
		public bool UserGroupSaveSuccess = false;
		//状态成员

		public UserGroupUI()
		{
		}
		public UserGroupUI(string pUserName)
		{
			this.UserName = pUserName;
		}
		public UserGroupUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath) : this(pUserName) 
		{
			this.BaseUrl = pBaseUrl;
			mClientImagesLogicalPath = pClientImagesLogicalPath;
		}
		/// <summary>
		/// Chained constructors assign UserName, then BaseUrl and the image path, and finally the
		/// group ID.
		/// </summary>
		public UserGroupUI(string pUserName, string pBaseUrl, string pClientImagesLogicalPath, int pUserGroupID) : this(pUserName, pBaseUrl, pClientImagesLogicalPath)
		{
			this.mUserGroupID = pUserGroupID;
		}

		/// <summary>
		/// 输出页面显示
		/// </summary>
		/// <param name="pPageMode"></param>
		/// <returns></returns>
		public string Render(PageModeEnum pPageMode)
		{
			string strReturn = "";

			StringBuilder strb = new StringBuilder("");
            
			try
			{
                strb.Append("<a name='UiBookmark' id='UiBookmark'></a>");

				//input
				PortalInput.PortalInput portalInput = new PortalInput.PortalInput();
                
				//输入模式
				if (pPageMode != PageModeEnum.Query)
				{
					StringBuilder strbInputHeader = new StringBuilder("");
					strbInputHeader.AppendFormat("<table {0}>", "width='100%' border='0' cellspacing='0' cellpadding='0'");
					strbInputHeader.Append("<tr>");
					strbInputHeader.AppendFormat("<td>{0}</td>", string.Format("{0}", CommonHelper.GetResourceString("UserGroupUI_CS_Render_InputHeader", "用户组")));
					// The tip markup and the script that fades it out are written together, so the
					// script always finds divUserGroupSaveSuccessTips already on the page.
					if (this.UserGroupSaveSuccess)
					{
						strbInputHeader.Append("<td>");
						strbInputHeader.AppendFormat("<div class='FadeoutTips' id='divUserGroupSaveSuccessTips'>{0}</div>", CommonHelper.GetResourceString("AddUserGroup_ASPX_UserInterFace_SuccessMessage", "用户组添加成功完成，请继续添加新的组 ..."));
						strbInputHeader.Append("<script type='text/javascript'>\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
						strbInputHeader.Append("<!-- <![CDATA[\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
						strbInputHeader.Append("ObjectFadeout(\"divUserGroupSaveSuccessTips\",2000,\"block\");\t\t\t\t\t\n");
						strbInputHeader.Append("// ]]> -->\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n");
						strbInputHeader.Append("</script>\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\n\n");
						strbInputHeader.Append("</td>");
					
					}
					strbInputHeader.Append("</tr>");
					strbInputHeader.Append("</table>\n\n");

					PortalRoundCornerGrid portalRoundCornerGridInputHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, strbInputHeader.ToString());
					strb.Append(portalRoundCornerGridInputHeader.Render());

					strb.AppendFormat("<table id='UserGroupProfile' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					strb.Append("<tr>\n");

					//组名
					
					portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserGroupUI_CS_Render_InputName", "组名"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					// The red asterisk marks the group name as required; the validator that
					// follows enforces this.
					portalInput.AddLiteral(new PortalLiteral("<span class='GridNormalHighlight' style='float:right;'>*</span>", new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
					// The pattern allows 1 to 50 characters with no comma, so "Sales,East" and an
					// empty name both fail. BuildStoredProcedureParameterValues reads the posted
					// value from textGroupName.
					portalInput.AddTextBox(new PortalTextBox("GroupName", "GridNormalTextBox", "100%", 
						new PortalValidator("^[^\\,]{1,50}$", CommonHelper.GetResourceString("UserGroupUI_CS_Render_InputNameValidator", "用户组不允许使用逗号，并且长度在 1-50 之间")), 
						new PortalTableElement("GridNormal", "45%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR"), 
						mGroupName));

					strb.Append(portalInput.Render());
					strb.Append("</tr>\n");

					//注册用户默认组
					string checkRegisterDefault = "";
					// The checkbox is named checkRegisterDefault. A browser posts nothing for an
					// unchecked box, so BuildStoredProcedureParameterValues treats a missing value
					// as 2.
					if (mRegisterDefault == 1)
						checkRegisterDefault = "checked";
					strb.Append("<tr>\n");
					strb.AppendFormat("<td class='GridNormal' {0}>&nbsp;</td>" +
						"<td class='GridNormal' {1}>&nbsp;</td>" +
						"<td class='GridNormal' {2}><input type='checkbox' id='checkRegisterDefault' name='checkRegisterDefault' style='position:relative;top:3px;left:-5px;' {3} />&nbsp;{4}</td>\n",
						CommonHelper.TableCellBorderWidthStyle("BL"),
						CommonHelper.TableCellBorderWidthStyle("B"),
						CommonHelper.TableCellBorderWidthStyle("BR"),
						checkRegisterDefault, 
						CommonHelper.GetResourceString("UserGroupUI_CS_Render_RegisterDefault", "注册用户默认组"));
					strb.Append("</tr>\n");

					strb.Append("</table>\n");
					PortalRoundCornerGrid portalRoundCornerGridInputFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, 
						CommonHelper.GetResourceString("UserGroupUI_CS_Render_InputDescription", "用户组描述"));

					strb.Append(portalRoundCornerGridInputFooter.Render());
					
					strb.Append("<br/><br/><br/>\n");

					// The member grid is built only in input modes and reads mGroupMembers to
					// decide which boxes start checked.
					strb.Append(this.GroupMembersInterface());
				}
				else
				{
					//查询模式
					PortalRoundCornerGrid portalRoundCornerGridQueryHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, 
						CommonHelper.GetResourceString("UserGroupUI_CS_Render_QueryHeader", "用户组查询"));

					strb.Append(portalRoundCornerGridQueryHeader.Render());
					strb.AppendFormat("<table id='tableUserGroupQuery' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");
					strb.Append("<tr>\n");

					//组名

					portalInput.AddCheckBox(new PortalCheckBox("GroupName", "", new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
					portalInput.AddCaption(new PortalCaption(CommonHelper.GetResourceString("UserGroupUI_CS_Render_QueryName", "用户组"), new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
					portalInput.AddTextBox(new PortalTextBox("GroupName", "GridNormalTextBox", "100%", new PortalTableElement("GridNormal", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BR")));

					strb.Append(portalInput.Render());
					strb.Append("</tr>\n");

					strb.Append("</table>\n\n");
					PortalRoundCornerGrid portalRoundCornerGridQueryFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, 
						CommonHelper.GetResourceString("UserGroupUI_CS_Render_QueryDescription", "查询描述"));
					strb.Append(portalRoundCornerGridQueryFooter.Render());
				}

				strReturn = strb.ToString();
			}
			catch (Exception e)
			{
				strReturn = "";
				throw e;
			}

			return strReturn;
		}

		//获取组成员界面
		private string GroupMembersInterface()
		{
			string strReturn = "";
			try
			{
				PortalHashTable hashTable = new PortalHashTable();
				//组装成员界面
				ExecuteStoredProcedure q = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserAccountSelect", hashTable);
				System.Data.DataTable dtProduct = (System.Data.DataTable)q.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
                
				StringBuilder strb = new StringBuilder("");
				PortalInput.PortalInput portalInput = new PortalInput.PortalInput();

				// An empty mGroupMembers splits into a single empty token, which can only match an
				// account whose name is empty after trimming.
				string[] GroupMembersToken = this.mGroupMembers.Split(',');
				string strGroupMemberDA = "";
				string strGroupMemberChecked = "";

				PortalRoundCornerGrid portalRoundCornerGridInputHeader = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridHeader, 
					CommonHelper.GetResourceString("UserGroupUI_CS_Render_GroupMembersHeader", "组成员"));

				strb.Append(portalRoundCornerGridInputHeader.Render());
				strb.AppendFormat("<table id='GroupMembers' {0}>\n", "width='100%' border='0' cellspacing='0' cellpadding='8'");

				int i = 0;
				foreach (System.Data.DataRow dr in dtProduct.Rows)
				{
					i++;
					strGroupMemberDA = CommonHelper.ReplaceNullString(dr["Name"].ToString());
					strGroupMemberChecked = "";
					// Does a linear scan of the member tokens for each account and stops at the
					// first case-insensitive, trimmed match.
					for (int j=0; j<=GroupMembersToken.Length-1 ; j++)
					{
						if (GroupMembersToken[j].Trim().ToLower() == strGroupMemberDA.Trim().ToLower())
						{
							strGroupMemberChecked = "checked";
							break;
						}
					}
                    
					// i counts accounts from 1. When i % 3 == 1 a row opens and the first cell
					// gets the left border (BL); when i % 3 == 0 the row closes. For 4 accounts,
					// the first row holds accounts 1 to 3 and closes at 3, and a second row opens
					// at 4.
					if (i % 3 == 1)
						strb.Append("<tr>\n");
					
					if (i % 3 == 1)
					{
						portalInput.AddCheckBox(new PortalCheckBox("GroupMember", "", string.Format("value='{0}'", CommonHelper.HtmlEscape(strGroupMemberDA)), strGroupMemberChecked, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "BL")));
						portalInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(strGroupMemberDA)));
						strb.Append(portalInput.Render());
					}
					else
					{
						portalInput.AddCheckBox(new PortalCheckBox("GroupMember", "", string.Format("value='{0}'", CommonHelper.HtmlEscape(strGroupMemberDA)), strGroupMemberChecked, new PortalTableElement("GridNormal", "1%", TalnodorCellOpenCloseEnum.CellOpenAndClose, "B")));
						portalInput.AddMisc(string.Format("<td class='GridNormal' {0}>{1}</td>", CommonHelper.TableCellBorderWidthStyle("BR"), CommonHelper.HtmlEscape(strGroupMemberDA)));
						strb.Append(portalInput.Render());
					}

					if (i % 3 == 0)
						strb.Append("</tr>\n");
				}

				// Pads the last unfinished row to three column pairs. Seven accounts leave i % 3
				// == 1, so two blank colspan-2 cells are added. Eight accounts leave one blank
				// cell. With no accounts, i is 0 and no row is written.
				if (i % 3 == 1)
				{
					portalInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='2'>&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR")));
					strb.Append(portalInput.Render());
					portalInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='2'>&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR")));
					strb.Append(portalInput.Render());
					strb.Append("</tr>\n");
				}

				if (i % 3 == 2)
				{
					portalInput.AddMisc(string.Format("<td class='GridNormal' {0} colspan='2'>&nbsp;</td>", CommonHelper.TableCellBorderWidthStyle("BR")));
					strb.Append(portalInput.Render());
					strb.Append("</tr>\n");
				}
					

				strb.Append("</table>\n\n");
				PortalRoundCornerGrid portalRoundCornerGridInputFooter = new PortalRoundCornerGrid(PortalRoundCornerGridEnum.GridFooter, 
					CommonHelper.GetResourceString("UserGroupUI_CS_Render_GroupMembersDescription", "描述"));
				strb.Append(portalRoundCornerGridInputFooter.Render());

				strReturn = strb.ToString();
			}
			catch (Exception e)
			{
				strReturn = "";
				throw e;
			}

			return strReturn;
		}

		public string Render()
		{
			return Render(PageModeEnum.Input);
		}

		/// <summary>
		/// Reads request values into a parameter table and copies them into the fields so that a
		/// later Render shows what was submitted. Any mode other than Query, TaskList, Paging or
		/// OrderBy is treated as input, and only that branch adds RegisterDefault and GroupMembers.
		/// The search branches add only GroupName.
		/// </summary>
		public PortalHashTable BuildStoredProcedureParameterValues(PageModeEnum pPageMode)
		{
			//获取用户填写数据
			HttpRequest request = HttpContext.Current.Request;
			PortalHashTable ht = new PortalHashTable();


			string tempGroupName = this.mGroupName;
			int tempRegisterDefault = this.mRegisterDefault;
			string tempGroupMembers = this.mGroupMembers;

            StringBuilder QueryPersistStringBuilder = new StringBuilder("");

			//输入模式
			if (pPageMode != PageModeEnum.Query
				&& pPageMode != PageModeEnum.TaskList
				&& pPageMode != PageModeEnum.Paging
				&& pPageMode != PageModeEnum.OrderBy)
			{
				tempGroupName = CommonHelper.ReplaceNullString(request.Form["textGroupName"]).Trim();
				if (CommonHelper.ReplaceNullString(request.Form["checkRegisterDefault"], "") == "on")
				{
					tempRegisterDefault = 1;
				}
				else
				{
					tempRegisterDefault = 2;
				}

				// Checkboxes that share the name checkGroupMember post several values, and
				// ASP.NET's Form collection joins them with commas, e.g. "u1,u2". This gives the
				// same format that DataBind builds.
				tempGroupMembers = CommonHelper.ReplaceNullString(request.Form["checkGroupMember"]);
				//更新页面object
				this.mGroupName = tempGroupName;
				this.mRegisterDefault = tempRegisterDefault;
				this.mGroupMembers = tempGroupMembers;
				ht.Add("GroupName", tempGroupName);
				ht.Add("RegisterDefault", tempRegisterDefault);
				ht.Add("GroupMembers", tempGroupMembers);
			}
			else if (pPageMode == PageModeEnum.Query)
			{
				//查询模式
				if (CommonHelper.ReplaceNullString(request.Form["checkGroupName"], "") == "on")
					tempGroupName = CommonHelper.ReplaceNullString(request.Form["textGroupName"]).Trim();
				else
					tempGroupName = null;
				//更新页面object
				this.mGroupName = tempGroupName;
				ht.Add("GroupName", tempGroupName);

				QueryPersistStringBuilder.Length = 0;
				QueryPersistStringBuilder.AppendFormat("&GroupName={0}", HttpContext.Current.Server.UrlEncode(tempGroupName)); 

				this.mQueryPersistString = QueryPersistStringBuilder.ToString();
			}
			else if (pPageMode == PageModeEnum.TaskList)
			{
				// The task list ignores the request, passes a null GroupName and persists an empty
				// filter.
				tempGroupName = null;
				//更新页面object
				this.mGroupName = tempGroupName;
				ht.Add("GroupName", tempGroupName);

				QueryPersistStringBuilder.Length = 0;
				QueryPersistStringBuilder.AppendFormat("&GroupName={0}", HttpContext.Current.Server.UrlEncode(tempGroupName)); 

				this.mQueryPersistString = QueryPersistStringBuilder.ToString();
			}
			else if (pPageMode == PageModeEnum.Paging || pPageMode == PageModeEnum.OrderBy)
			{
				//改页模式
				tempGroupName = CommonHelper.ReplaceNullString(request.QueryString["GroupName"]).Trim();
				//更新页面object
				this.mGroupName = tempGroupName;
				ht.Add("GroupName", tempGroupName);

				QueryPersistStringBuilder.Length = 0;
				QueryPersistStringBuilder.AppendFormat("&GroupName={0}", HttpContext.Current.Server.UrlEncode(tempGroupName)); 
		
				this.mQueryPersistString = QueryPersistStringBuilder.ToString();
			}
        

			return ht;
		}
		public PortalHashTable BuildStoredProcedureParameterValues()
		{
			return BuildStoredProcedureParameterValues(PageModeEnum.Input);
		}

		/// <summary>
		/// Loads the group whose ID equals mUserGroupID by scanning every row from UserGroupSelect.
		/// If no row matches, the name and register flag keep their earlier values. It then
		/// rebuilds mGroupMembers from UserGroupsSelect.
		/// </summary>
		public void DataBind()
		{
			try
			{
                PortalHashTable hashTable = new PortalHashTable();
                //抽取用户组
                ExecuteStoredProcedure q = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserGroupSelect", hashTable);
                System.Data.DataTable dtProduct = (System.Data.DataTable)q.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				//搜索当前用户组记录
				if (dtProduct != null)
				{
					foreach (System.Data.DataRow dr in dtProduct.Rows)
					{
						// An ID that cannot be read stays 0, so such a row matches when
						// mUserGroupID is 0.
						int tempUserGroupID = 0; //保证主键赋值总是有返回值
						try{
							tempUserGroupID = CommonHelper.ReplaceNullInt(dr["ID"].ToString());
						}catch{}
						if (tempUserGroupID == mUserGroupID) 
						{
							//找到了当前记录
							mGroupName = CommonHelper.ReplaceNullString(dr["GroupName"].ToString());
							// An empty RegisterDefault falls back to 2, the not-participating
							// value.
							mRegisterDefault = CommonHelper.ReplaceNullInt(dr["RegisterDefault"].ToString(), 2);
							break;
						}
					}
				}

				//取出关联表数据
				StringBuilder strbTemp = new StringBuilder("");
				PortalHashTable htTemp = new PortalHashTable("UserGroupID", this.mUserGroupID);

				ExecuteStoredProcedure eTemp = new ExecuteStoredProcedure(CommonHelper.BuiltInConnectionString, "UserGroupsSelect", htTemp);
				System.Data.DataTable dtTemp = (System.Data.DataTable)eTemp.Execute(ExecuteStoredProcedureReturnObjectTypeEnum.DataTable);
				if (dtTemp != null)
				{
					foreach (System.Data.DataRow dr in dtTemp.Rows)
					{
						// Each member is followed by a comma. For rows u1 and u2 this builds
						// "u1,u2,", and the trailing comma is removed below to give "u1,u2"; with
						// no rows the result is "".
						strbTemp.AppendFormat("{0},", CommonHelper.ReplaceNullString(dr["GroupMember"].ToString()));
					}
				}
				mGroupMembers = strbTemp.ToString().Trim();
				if (mGroupMembers.EndsWith(","))
					mGroupMembers = mGroupMembers.Substring(0, mGroupMembers.Length-1);
			}
			catch (Exception e)
			{
				throw e;
			}
		}
	}
}
