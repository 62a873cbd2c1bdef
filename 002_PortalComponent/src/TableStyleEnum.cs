/*
 * Holds HTML attribute text for table tags, each with border and cellspacing at 0 and varying only
 * in cellpadding, width and alignment. Several are identical: Input, SmallPaddingShow and Article
 * give full width with padding 8, and Knowledge, PlaceHolder and Container give full width with
 * padding 0. PlaceHolderExpress leaves width unset, and the bulletin pair centers a 65 percent
 * table. As const fields, the values are compiled into each assembly that uses them, so those
 * callers must be rebuilt after a change.
 */
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using PortalComponent.BL.DataAccess;

namespace PortalComponent
{
	/// <summary>
	/// TableStyleEnum 的摘要说明。
	/// </summary>
	public class TableStyleEnum
	{
		/// <summary>
		/// Instances carry no state; the constants are read through the type name.
		/// </summary>
		public TableStyleEnum()
		{
		}

        //可编辑表格
        public const string Input = "width='100%' border='0' cellspacing='0' cellpadding='8'";
        //展示表格
        public const string Show = "width='100%' border='0' cellspacing='0' cellpadding='4'";
        //小填充展示表格
        public const string SmallPaddingShow = "width='100%' border='0' cellspacing='0' cellpadding='8'";
        //中填充展示表格
        public const string MediumPaddingShow = "width='100%' border='0' cellspacing='0' cellpadding='14'";
        //大填充展示表格
        public const string LargePaddingShow = "width='100%' border='0' cellspacing='0' cellpadding='20'";
        //网格表格
        public const string Grid = "width='100%' border='0' cellspacing='0' cellpadding='6'";
        //知识文档表格
        public const string Knowledge = "width='100%' border='0' cellspacing='0' cellpadding='0'";
        //文章表格
        public const string Article = "width='100%' border='0' cellspacing='0' cellpadding='8'";
        //填位表格
        public const string PlaceHolder = "width='100%' border='0' cellspacing='0' cellpadding='0'";
        //填位表格
        public const string PlaceHolderExpress = "border='0' cellspacing='0' cellpadding='0'";
        //公告表格
        public const string Bulletin = "align='center' width='65%' border='0' cellspacing='0' cellpadding='8'";
        //公告填位表格
        public const string BulletinPlaceHolder = "align='center' width='65%' border='0' cellspacing='0' cellpadding='0'";
        //Container表格
        public const string Container = "width='100%' border='0' cellspacing='0' cellpadding='0'";
    }
}
