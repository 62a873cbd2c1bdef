/*
 * Regenerates the portal's two stylesheets from the stored appearance options and writes them into
 * the client images folder. One static method reads each setting through GetOption and splits
 * multi-part settings with GetOptionInstance. Other CommonHelper helpers supply fonts, line
 * heights, colors, image names and round-corner sprites. Each AppendFormat call adds one CSS rule
 * to one of two StringBuilders: a public sheet and a sheet for admin-only widgets. Several option
 * values choose between alternative rule sets, and the selected layout template's own CSS is
 * appended last. Both files are overwritten only at the end, from within an HTTP request, because
 * the folder is resolved through HttpContext.Current.Server.MapPath.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Drawing;
using UrlRewrite;
using PortalComponent.UI;
using PortalComponent.UI.LayoutTemplates;

/// <summary>
/// 针对门户的静态函数集合
/// </summary>
namespace PortalComponent
{
    /// <summary>
    /// 对于谁来说都常用的静态函数集合
    /// </summary>
    public partial class CommonHelper
    {
        /// <summary>
        /// 根据设置重新生成页面样式表
        /// </summary>
        /// <param name="pClientImagesLogicalPath">客户端图片逻辑地址</param>
        public static void GenerateClientStyleSheet(string pClientImagesLogicalPath)
        {
            // The whole build runs in one try block whose handler only rethrows, so any exception
            // reaches the caller. That includes failures from an option lookup, a helper, path
            // mapping or file writing. Nothing touches the disk until every rule has been
            // appended, so a failure while building leaves the previously written files unchanged.
            try
            {
                // Collects the public stylesheet. Rules are appended back to back with no newline
                // or separator, so the written file is one continuous line. The order of the
                // appends is the order of the rules in the file. In the CSS cascade, when two
                // selectors have equal specificity the later rule wins, so moving a block can
                // change the result.
                StringBuilder strClientStyleSheetCode = new StringBuilder("");
                // Collects rules used only by the admin tooling: confirmation popups, upload
                // overlays, max/min toggles, the free-menu panels and the per-menu edit tools. It
                // is written to its own file, so a page that links only the public sheet receives
                // none of these classes.
                StringBuilder strClientStyleSheetCodeAdmin = new StringBuilder("");
                
                // 完整
                strClientStyleSheetCode.AppendFormat("body{{font-family:{0};font-size:12px;}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")));
                // In AppendFormat a doubled brace produces a literal brace, and a single-braced
                // number is a placeholder. For example, "th{{font-family:{0};...}}" with a
                // validated font list yields th{font-family:...;...}. Header cells get normal
                // weight here because browsers render th bold by default.
                strClientStyleSheetCode.AppendFormat("th{{font-family:{0};font-size:12px;font-weight:normal;}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")));
                // Cells get 12px text on a fixed 22px line height. The same 22px value recurs
                // further down in the p bottom margin, the Code span, the KnowledgeContent cells
                // and the comment text.
                strClientStyleSheetCode.AppendFormat("td{{font-family:{0};font-size:12px;line-height:22px;}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")));
                // 必须
                strClientStyleSheetCode.AppendFormat("img{{border:0;}}");
                // 完整
                strClientStyleSheetCode.AppendFormat("a{{font-family:{0};text-decoration:none;border-bottom:dotted 1px;}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")));
                // Each link state takes its own color option. The general a rule above replaces
                // underlining with a dotted 1px bottom border. That border has no color of its
                // own, so it follows the link's current text color in each state.
                strClientStyleSheetCode.AppendFormat("a:link {{color:{0};}}", CommonHelper.GetOption("ContentLinkFontColor"));
                // Visited links keep the same dotted border as unvisited ones and change only
                // color. The visited color comes from ContentLinkVisitedFontColor.
                strClientStyleSheetCode.AppendFormat("a:visited{{color:{0};}}", CommonHelper.GetOption("ContentLinkVisitedFontColor"));
                // Hover is declared after :link and :visited with the same specificity, so a
                // hovered visited link shows the hover color. The hover rule also turns the dotted
                // bottom border solid. Placing this rule above the visited rule would stop visited
                // links from changing color on hover.
                strClientStyleSheetCode.AppendFormat("a:hover{{color:{0};border-bottom:solid 1px;}}", CommonHelper.GetOption("ContentLinkHoverFontColor"));
                // 完整
                strClientStyleSheetCode.AppendFormat("select{{font-family:{0};font-size:12px;}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")));
                // Form controls get the font family and 12px size explicitly, because browsers do
                // not pass the body font on to select, textarea and input elements by default.
                strClientStyleSheetCode.AppendFormat("textarea{{font-family:{0};font-size:12px;}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")));
                // Inputs share the validated page font. Individual input classes further down,
                // such as Submit, FastLogin and FastSearch, add colors and borders on top of this
                // base.
                strClientStyleSheetCode.AppendFormat("input{{font-family:{0};font-size:12px;}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")));
                // 必须
                strClientStyleSheetCode.AppendFormat("p{{margin:0px;padding:0px;margin-bottom:22px;}}");

                // 完整
                strClientStyleSheetCode.AppendFormat("div.Separator{{width:100%;height:50px;background-image:url({0});background-repeat:repeat-x;background-position:left center;}}", SystemElementWorkPlaceDotLineNaming());

                // 必须
                strClientStyleSheetCode.AppendFormat("input.Submit{{height:25px;background-color:{0};border:solid 1px {1};color:{1};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.GetOption("ContentFontColor"));
                // 完整
                strClientStyleSheetCode.AppendFormat("ul.Description{{padding-left:8px;margin-left:8px;padding-top:0px;margin-top:0px;}}");
                // Icon links drop the dotted border that the general a rule adds, and show a
                // pointer cursor.
                strClientStyleSheetCode.AppendFormat("a.Icon{{border:0px;cursor:pointer;}}");
                // The hover rule is needed as well. Otherwise the general a:hover rule would add a
                // solid bottom border under the icon. A class plus a pseudo-class is more specific
                // than a:hover alone, so this border:0px wins.
                strClientStyleSheetCode.AppendFormat("a.Icon:hover{{border:0px;cursor:pointer;}}");
                // A table given height:1px still grows to fit its rows, so the box is exactly as
                // tall as its content. Hidden items get a dotted outline in the ordinary content
                // color.
                strClientStyleSheetCode.AppendFormat("table.Hidden{{width:100%;height:1px;border:dotted 1px {0};padding:5px;}}", CommonHelper.GetOption("ContentFontColor"));
                // UnApproved uses the same box shape as Hidden and differs only in outline color,
                // taken from the link-hover color option. Which one shows is decided by the class
                // the page puts on the table.
                strClientStyleSheetCode.AppendFormat("table.UnApproved{{width:100%;height:1px;border:dotted 1px {0};padding:5px;}}", CommonHelper.GetOption("ContentLinkHoverFontColor"));
                // The list form of the Hidden outline has the same dotted border and 5px padding
                // but no width, so it takes the list's own width.
                strClientStyleSheetCode.AppendFormat("ul.Hidden{{border:dotted 1px {0};padding:5px;}}", CommonHelper.GetOption("ContentFontColor"));
                // 必须
                strClientStyleSheetCode.AppendFormat("table.SolidPage{{border:0px;height:1px;line-height:1px;width:{0};display:block;}}", CommonHelper.GetOption("WorkPlaceWidth"));
                // A 1px-high image at the full WorkPlaceWidth, paired with the SolidPage table
                // above. Used as a spacer, it forces the work area to at least that width even
                // when its content is narrower.
                strClientStyleSheetCode.AppendFormat("img.SolidPage{{border:0px;height:1px;width:{0};}}", CommonHelper.GetOption("WorkPlaceWidth"));
                // The 100px left padding reserves a strip where remind.jpg is drawn at the left
                // edge, vertically centered and not repeated. The format puts the file name
                // directly after the helper's folder path, so that path is expected to end with a
                // slash.
                strClientStyleSheetCode.AppendFormat("div.Remind{{width:70%;border:1px solid #e1d6c5;background-color:#f0edd8;color:#847968;line-height:22px;font-size:12px;padding:20px;padding-left:100px;background-image:url({0}remind.jpg);background-position:center left;background-repeat:no-repeat;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Radio buttons get no border, a transparent background and a 3px downward shift,
                // which lines them up with the 22px text lines.
                strClientStyleSheetCode.AppendFormat("input.radio{{border:0px;background-color:transparent;position:relative;top:3px}}");
                // A 14x14 swatch with a 1px border on each side occupies 16x16 pixels. The 5px
                // left margin separates it from the color text field beside it.
                strClientStyleSheetCode.AppendFormat("input.ColorPreview{{width:14px;height:14px;border:solid 1px #000000;margin-left:5px;cursor:pointer;}}");
                // 必须
                strClientStyleSheetCode.AppendFormat("input.FishHook{{display:none;}}");
                // 完整
                strClientStyleSheetCode.AppendFormat("p.Outline{{font-size:12px;font-weight:bold;line-height:24px;padding:0px 0px 0px 10px;margin:0px;}}");
                // The icon URL is the client images folder followed directly by the file name the
                // naming helper returns. The same folder is passed to that helper, presumably so
                // it can check which icon exists there.
                strClientStyleSheetCode.AppendFormat("p.SubDirectoryOutline{{background:url({0}{1}) no-repeat left center;}}", pClientImagesLogicalPath, SystemElementInActiveSubMenuIconNaming(pClientImagesLogicalPath));
                // Page-level outline entries use the inactive page-menu icon, so they match the
                // bullets drawn by li.InActivePageMenu further down.
                strClientStyleSheetCode.AppendFormat("p.PageDirectoryOutline{{background:url({0}{1}) no-repeat left center;}}", pClientImagesLogicalPath, SystemElementInActivePageMenuIconNaming(pClientImagesLogicalPath));
                // Knowledge outline lists keep square markers drawn inside the item box. Their
                // 24px line height matches the p.Outline headings above.
                strClientStyleSheetCode.AppendFormat("ul.KnowledgeOutline{{font-size:12px;font-weight:normal;line-height:24px;list-style-position:inside;list-style-type:square;padding:0px;margin:0px 0px 0px 10px;}}");
                // 必须
                strClientStyleSheetCode.AppendFormat("td.Rcg{{line-height:0px;}}");

                // 完整
                strClientStyleSheetCode.AppendFormat("#lightboxOverlay{{display:none;position:absolute;top:0;left:0;width:100%;height:100%;z-index:9000;background-color:#000000;-moz-opacity:0.6;opacity:.60;filter:alpha(opacity=60);}}");
                // Only browsers that understand the [id] attribute selector apply position:fixed
                // here, so the overlay stays over the viewport while scrolling. Others keep the
                // absolute positioning from the previous rule. The overlay sets -moz-opacity,
                // opacity and filter:alpha to express the same 60 percent; the filter form counts
                // from 0 to 100.
                strClientStyleSheetCode.AppendFormat("#lightboxOverlay[id]{{position:fixed;}}");
                // The box is centered from its top-left corner. It is 520 wide plus 20px of border
                // on each side, so 560 in all, and margin-left -280 is half of that. It is 420
                // high plus 40 of border, so 460, and margin-top -230 is half of that.
                strClientStyleSheetCode.AppendFormat("#lightbox{{display:none;position:absolute;top:50%;left:50%;z-index:9001;width:520px;height:420px;margin-top:-230px;margin-left:-280px;border:solid 20px #ffffff;background-color:#ffffff;}}");
                // Same attribute-selector switch as for the overlay. Browsers that apply it keep
                // the centered box fixed in the viewport instead of letting it scroll away.
                strClientStyleSheetCode.AppendFormat("#lightbox[id]{{position:fixed;}}");
                // The stacking order is overlay 9000, box 9001 and inner parts 9002, so the dialog
                // always draws above its dimming layer. The admin popups below use 10000 and sit
                // above all of these.
                strClientStyleSheetCode.AppendFormat("#lightboxTitle{{z-index:9002;width:510px;height:20px;line-height:20px;border:solid 1px #bfd0bf;background-color:#dcdcdc;color:#898989;padding:5px;margin-bottom:5px;}}");
                // The message area has a fixed 375px height with overflow:auto, so long messages
                // scroll inside the box instead of stretching the dialog.
                strClientStyleSheetCode.AppendFormat("#lightboxMessage{{z-index:9002;width:510px;height:375px;line-height:22px;border:solid 1px #dcdcdc;background-color:#ffffff;color:#808080;padding:5px;overflow:auto;text-align:left;}}");
                // The frame container has the same 510x375 size as the message area, so the
                // lightbox keeps its size whether it shows text or an embedded page.
                strClientStyleSheetCode.AppendFormat("#lightboxiFrame{{z-index:9002;width:510px;height:375px;border:solid 1px #dcdcdc;background-color:#ffffff;padding:5px;}}");
                // The inner frame fills its container completely, and a zero-width border keeps it
                // from adding a visible edge.
                strClientStyleSheetCode.AppendFormat("#iFrameLightbox{{width:100%;height:100%;border:solid 0px #ffffff;}}");
                // Horizontal dividers are drawn as 20px-high divs carrying a dotted top border.
                // The Bottom variant on the next line puts the line at the bottom edge instead.
                strClientStyleSheetCode.AppendFormat("div.lightboxHrTop{{border:0;border-top:dotted 1px #dcdcdc;width:100%;height:20px;}}");
                // Same divider as the top variant, with the dotted line on the bottom edge.
                strClientStyleSheetCode.AppendFormat("div.lightboxHrBottom{{border:0;border-bottom:dotted 1px #dcdcdc;width:100%;height:20px;}}");
                // Login fields inside the lightbox have a fixed 250px width and a light gray 1px
                // border.
                strClientStyleSheetCode.AppendFormat("input.lightboxLogin{{border:solid 1px #d0d0d0;width:250px;}}");
                // The lightbox submit button mirrors input.Submit's 25px height but with fixed
                // white and gray colors instead of option-driven ones.
                strClientStyleSheetCode.AppendFormat("input.lightboxSubmit{{height:25px;background-color:#ffffff;border:solid 1px #808080;color:#808080;}}");
                // Floats the login image to the right of the form, with a 10px gap before the
                // fields.
                strClientStyleSheetCode.AppendFormat("img.lightboxLogin{{float:right;margin-left:10px;}}");

                // This first rule goes into the admin builder, not the public one. The popup is a
                // 120x120 box with a 3px border. Its background shorthand sets the color and an
                // exclamation image placed 12px from the left and top, without repeat.
                strClientStyleSheetCodeAdmin.AppendFormat("div.LightLightbox{{display:none;position:absolute;width:120px;height:120px;z-index:10000;font-size:12px;color:#a1a1a1;border:solid 3px #d7d7d7;background:#ffffff url({0}LightLightboxExclaim.gif) 12px 12px no-repeat;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // The 34px left margin moves the popup title clear of the exclamation image that
                // starts 12px in.
                strClientStyleSheetCodeAdmin.AppendFormat("div.LightLightboxTitle{{margin-left:34px;margin-top:8px;}}");
                // The confirm table is 95px wide and each of its two cells is 47px, which together
                // make 94px, so both choices fit side by side. The margins move the table below
                // the title.
                strClientStyleSheetCodeAdmin.AppendFormat("table.LightLightboxConfirm{{width:95px;height:58px;border:0px;padding:0px;margin-left:12px;margin-top:18px;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.LightLightboxConfirm{{width:47px;color:#b7b7b7;font-size:12px;text-align:center;vertical-align:middle;}}");
                // The confirm links keep one fixed gray for unvisited and visited states. Only
                // hover changes color, to a reddish tone.
                strClientStyleSheetCodeAdmin.AppendFormat("a.LightLightboxConfirm:link {{color:#b7b7b7;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("a.LightLightboxConfirm:visited {{color:#b7b7b7;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("a.LightLightboxConfirm:hover {{color:#d18776;}}");
                // A rating bar segment is 6x12 and floats left with a 4px gap, so each segment
                // takes 10px horizontally; five segments take 50px. The 1px font size stops the
                // empty div from growing taller than 12px.
                strClientStyleSheetCodeAdmin.AppendFormat("div.Score{{width:6px;height:12px;font-size:1px;background-color:{0};float:left;margin-right:4px;cursor:pointer;}}", GetOption("GridNormalFontColor"));
                // The "on" segment has the same shape and differs only in color, taken from the
                // grid hover font color. Switching a segment between the two classes changes only
                // its color.
                strClientStyleSheetCodeAdmin.AppendFormat("div.ScoreOn{{width:6px;height:12px;font-size:1px;background-color:{0};float:left;margin-right:4px;cursor:pointer;}}", GetOption("GridNormalHoverFontColor"));
                // The admin console title area is 64px high and set 1px below whatever precedes
                // it.
                strClientStyleSheetCodeAdmin.AppendFormat("table.AdminConsoleTitleContainer{{width:100%;height:64px;margin-top:1px;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.AdminConsoleTitleContainer{{font-size:12px;background-color:#f5f5f5;border:solid 1px #ededed;padding:12px;}}");
                // The title row's 39px height matches the legend image on the next line, which is
                // 48x39.
                strClientStyleSheetCodeAdmin.AppendFormat("table.AdminConsoleTitle{{width:100%;height:39px;cursor:pointer;}}");
                // display:block on the 48x39 legend image removes the gap below inline images, so
                // the image fills the 39px row exactly.
                strClientStyleSheetCodeAdmin.AppendFormat("img.AdminConsoleTitleLegend{{width:48px;height:39px;cursor:pointer;display:block;}}");
                // The legend cell is 60px wide, which leaves 12px of light gray around the 48px
                // image.
                strClientStyleSheetCodeAdmin.AppendFormat("td.AdminConsoleTitleLegend{{width:60px;background-color:#f5f5f5;}}");
                // The caption cell is white, in contrast to the light gray legend cell beside it,
                // with gray text indented 12px.
                strClientStyleSheetCodeAdmin.AppendFormat("td.AdminConsoleTitleCaption{{background-color:#ffffff;color:#9c9c9c;padding-left:12px;vertical-align:middle;}}");
                // The console content starts hidden. No rule in this sheet shows it again, so it
                // must be made visible from outside the stylesheet.
                strClientStyleSheetCodeAdmin.AppendFormat("div.AdminConsoleContainer{{display:none;}}");
                // Once visible, the console body is a full-width table with a 200px height.
                strClientStyleSheetCodeAdmin.AppendFormat("table.AdminConsoleContainer{{width:100%;height:200px;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.AdminConsoleContainer{{font-size:12px;background-color:#ffffff;color:#9c9c9c;border:solid 1px #ededed;padding:20px;}}");
                // Console entries float left at 40% width with a 20px right margin, so they flow
                // into columns within the container.
                strClientStyleSheetCodeAdmin.AppendFormat("div.AdminConsole{{float:left;width:40%;height:24px;margin-right:20px;padding-left:16px;}}");
                // Console links drop the dotted link border. They are gray at rest, and the next
                // rule turns them blue on hover.
                strClientStyleSheetCodeAdmin.AppendFormat("a.AdminConsole{{border:0px;cursor:pointer;color:#a0a0a0;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("a.AdminConsole:hover{{border:0px;cursor:pointer;color:#46addd;}}");
                // Upload overlays start hidden and absolutely positioned with z-index 5001. That
                // puts them above the 5000 masks below and under the 5002 max/min toggle.
                // overflow:hidden clips their content to the box.
                strClientStyleSheetCodeAdmin.AppendFormat("div.Upload{{z-index:5001;border:0px;position:absolute;display:none;cursor:pointer;margin-left:1px;margin-top:1px;text-align:left;overflow:hidden;}}");
                // Floated block images inside the upload overlay line up left to right with a 3px
                // gap.
                strClientStyleSheetCodeAdmin.AppendFormat("img.Upload{{margin-right:3px;display:block;float:left;}}");
                // The mask covers its positioned parent at 20 percent opacity, expressed three
                // ways as -moz-opacity 0.2, opacity .20 and alpha(opacity=20). The tiled
                // mask-element.gif comes from the shared images path.
                strClientStyleSheetCodeAdmin.AppendFormat("div.MaskElement{{z-index:5000;border:0px;width:100%;height:100%;position:absolute;display:none;background:url({0}mask-element.gif) left top repeat;-moz-opacity:0.2;opacity:.20;filter:alpha(opacity=20);}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Same 20 percent mask as MaskElement, tiled with mask-texture.gif instead. Both
                // share z-index 5000, so whichever the page places later covers the other.
                strClientStyleSheetCodeAdmin.AppendFormat("div.MaskTexture{{z-index:5000;border:0px;width:100%;height:100%;position:absolute;display:none;background:url({0}mask-texture.gif) left top repeat;-moz-opacity:0.2;opacity:.20;filter:alpha(opacity=20);}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // The max/min toggle is a 5x5 hidden box at z-index 5002, the top of the upload
                // group, offset 1px like the upload overlay itself.
                strClientStyleSheetCodeAdmin.AppendFormat("div.ToggleMaxMin{{position:absolute;display:none;z-index:5002;cursor:pointer;width:5px;height:5px;margin-left:1px;margin-top:1px;}}");
                // These two classes only swap the toggle's background image. They are meant to be
                // combined with the base ToggleMaxMin class, which supplies size and position.
                strClientStyleSheetCodeAdmin.AppendFormat("div.ToggleMaxMinMax{{background:url({0}toggle-max-min-max.gif) left top no-repeat;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("div.ToggleMaxMinMin{{background:url({0}toggle-max-min-min.gif) left top no-repeat;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Sizes for the expanded upload overlay: 28x26 for one button. The Two variant
                // below is 58x26 for a wider pair.
                strClientStyleSheetCodeAdmin.AppendFormat("div.UploadMax{{width:28px;height:26px;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("div.UploadMaxTwo{{width:58px;height:26px;}}");
                // The collapsed overlay shrinks to 7x7.
                strClientStyleSheetCodeAdmin.AppendFormat("div.UploadMin{{width:7px;height:7px;}}");

                // Banner rotator buttons take border, background and text colors from three
                // options. Each format reuses the placeholder indexes 0 to 2 in that order.
                strClientStyleSheetCode.AppendFormat("span.BannerRotator{{padding-left:5px;padding-right:5px;line-height:20px;margin-right:5px;border:solid 1px {0};background-color:{1};color:{2};cursor:pointer;}}", GetOption("BannerRotatorIconBorderColor"), GetOption("BannerRotatorIconBackgroundColor"), GetOption("BannerRotatorIconFontColor"));
                // The hover class keeps exactly the same padding, line height and margin as the
                // normal class and only swaps its three colors. Toggling between them therefore
                // never shifts the layout.
                strClientStyleSheetCode.AppendFormat("span.BannerRotatorHover{{padding-left:5px;padding-right:5px;line-height:20px;margin-right:5px;border:solid 1px {0};background-color:{1};color:{2};cursor:pointer;}}", GetOption("BannerRotatorIconBorderColorHover"), GetOption("BannerRotatorIconBackgroundColorHover"), GetOption("BannerRotatorIconFontColorHover"));
                // Rotator links drop both the underline and the dotted border that the general a
                // rule adds.
                strClientStyleSheetCode.AppendFormat("a.BannerRotator{{text-decoration:none;border:0px;}}");
                // Only the :link state is colored here. A visited rotator link falls back to the
                // general a:visited color defined at the top.
                strClientStyleSheetCode.AppendFormat("a.BannerRotator:link {{color:{0};}}", GetOption("BannerRotatorIconFontColor"));

                // 打印友好引擎

                strClientStyleSheetCode.AppendFormat("body.PrintFriendlyPage{{margin-left:30px;margin-top:30px;margin-right:30px;margin-bottom:30px;}}");
                // Print containers float left at the configured work-area width, the same
                // WorkPlaceWidth used by the SolidPage spacer, so a printout is as wide as the
                // screen layout.
                strClientStyleSheetCode.AppendFormat("table.PrintFriendlyContainer{{float:left;width:{0};border:0px;}}", CommonHelper.GetOption("WorkPlaceWidth"));
                // The cell repeats the same float and width as its table, so the content cell
                // cannot be narrower than the container.
                strClientStyleSheetCode.AppendFormat("td.PrintFriendlyContainer{{float:left;width:{0};border:0px;}}", CommonHelper.GetOption("WorkPlaceWidth"));
                // Print breadcrumbs are framed by a solid rule above and a dotted rule below, both
                // in black.
                strClientStyleSheetCode.AppendFormat("hr.PrintFriendlyBreadcrumbTop{{border-bottom:solid 1px black;}}");
                strClientStyleSheetCode.AppendFormat("hr.PrintFriendlyBreadcrumbBottom{{border-bottom:dotted 1px black;}}");
                // Print headers use fixed black text and borders, not the content color options.
                // The page then prints the same way whatever color scheme is configured.
                strClientStyleSheetCode.AppendFormat("td.PrintFriendlyKnowledgeHeaderPresentation1{{font-size:16px;font-weight:bold;height:28px;line-height:28px;padding:5px;color:#000000;border-bottom:solid 1px #000000;}}");
                // The middle print header row is underlined by the print dot-line image, tiled
                // horizontally along the bottom, instead of by a border.
                strClientStyleSheetCode.AppendFormat("td.PrintFriendlyKnowledgeHeaderPresentation2{{font-size:12px;height:15px;padding:5px;color:#000000;background:url({0}) repeat-x bottom;}}", SystemElementPrintFriendlyDotLineNaming());
                // The third presentation repeats the first's 16px bold style with a solid black
                // bottom line.
                strClientStyleSheetCode.AppendFormat("td.PrintFriendlyKnowledgeHeaderPresentation3{{font-size:16px;font-weight:bold;height:28px;line-height:28px;padding:5px;color:#000000;border-bottom:solid 1px #000000;}}");
                // Print body text and labels share the 22px line height in black. The screen
                // versions below take their colors from options.
                strClientStyleSheetCode.AppendFormat("td.PrintFriendlyKnowledgeContent{{line-height:22px;color:black;}}");
                strClientStyleSheetCode.AppendFormat("td.PrintFriendlyKnowledgeLabel{{line-height:22px;color:black;}}");
                strClientStyleSheetCode.AppendFormat("span.PrintFriendlyKnowledgeContent{{color:black;}}");
                // The hover highlight for print content is plain red, the print counterpart of the
                // KnowledgeContentHover span further down.
                strClientStyleSheetCode.AppendFormat("span.PrintFriendlyKnowledgeContentHover{{color:red;}}");

                // The screen version of the knowledge header uses a 30px line height, against 28px
                // for print, and the work-area dot line as its underline. Its text color comes
                // from ContentFontColor.
                strClientStyleSheetCode.AppendFormat("td.KnowledgeHeaderPresentation1{{font-size:16px;font-weight:bold;height:30px;line-height:30px;padding:5px;color:{0};background:url({1}) repeat-x bottom;}}", GetOption("ContentFontColor"), SystemElementWorkPlaceDotLineNaming());
                // The smaller second header row shares the work-area dot line with the other two
                // presentations.
                strClientStyleSheetCode.AppendFormat("td.KnowledgeHeaderPresentation2{{font-size:12px;height:15px;padding:5px;color:{0};background:url({1}) repeat-x bottom;}}", GetOption("ContentFontColor"), SystemElementWorkPlaceDotLineNaming());
                // The third presentation repeats the first's style, with the same options and the
                // same dot line.
                strClientStyleSheetCode.AppendFormat("td.KnowledgeHeaderPresentation3{{font-size:16px;font-weight:bold;height:30px;line-height:30px;padding:5px;color:{0};background:url({1}) repeat-x bottom;}}", GetOption("ContentFontColor"), SystemElementWorkPlaceDotLineNaming());
                // Knowledge content uses the main content color. Labels on the next line use the
                // lighter content color, which sets them apart from the values.
                strClientStyleSheetCode.AppendFormat("td.KnowledgeContent{{line-height:22px;color:{0};}}", GetOption("ContentFontColor"));
                strClientStyleSheetCode.AppendFormat("td.KnowledgeLabel{{line-height:22px;color:{0};}}", GetOption("ContentLightFontColor"));
                // Inline knowledge text spans reuse the content color. The hover variant on the
                // next line takes the link-hover color.
                strClientStyleSheetCode.AppendFormat("span.KnowledgeContent{{color:{0};}}", GetOption("ContentFontColor"));
                strClientStyleSheetCode.AppendFormat("span.KnowledgeContentHover{{color:{0};}}", GetOption("ContentLinkHoverFontColor"));

                // 打印友好引擎 - 打印格式评论

                strClientStyleSheetCode.AppendFormat("td.prient_friendly_comments_header{{font-size:16px;font-weight:bold;height:28px;line-height:28px;padding-bottom:5px;color:black;border-bottom:solid 1px black;}}");
                // Print comment bodies are black at the common 22px line height.
                strClientStyleSheetCode.AppendFormat("td.print_friendly_comments_content{{color:black;line-height:22px;}}");
                // The separator between print comments is a 20px-high cell with the print dot-line
                // image tiled horizontally, vertically centered.
                strClientStyleSheetCode.AppendFormat("td.print_friendly_comments_separator{{background:url({0}) repeat-x center;height:20px;padding:5px;}}", SystemElementPrintFriendlyDotLineNaming());
                // The print comment form uses black 1px borders: half-width text boxes, a
                // full-width text area and an 80px button.
                strClientStyleSheetCode.AppendFormat("input.print_friendly_comments_textbox{{width:50%;border:solid 1px black;}}");
                strClientStyleSheetCode.AppendFormat("textarea.print_friendly_comments_textarea{{width:100%;border:solid 1px black;}}");
                strClientStyleSheetCode.AppendFormat("input.print_friendly_comments_button{{width:80px;border:solid 1px black;}}");
                // Captcha text is black, and its error variant on the next line is red, on the
                // same 22px line height.
                strClientStyleSheetCode.AppendFormat("span.print_friendly_comments_captcha{{color:black;line-height:22px;}}");
                strClientStyleSheetCode.AppendFormat("span.print_friendly_comments_captcha_error{{color:red;line-height:22px;}}");

                // 打印友好引擎 - 页面格式评论

                strClientStyleSheetCode.AppendFormat("td.comments_header{{font-size:16px;font-weight:bold;height:28px;line-height:28px;padding-bottom:5px;color:{0};border-bottom:solid 1px {1};}}", GetOption("ContentFontColor"), GetOption("ContentLightFontColor"));
                // Screen comment headers use the content color for text and the lighter content
                // color for the bottom line. The separator on the next line uses the light
                // work-area dot line instead of the print one.
                strClientStyleSheetCode.AppendFormat("td.comments_content{{color:{0};line-height:22px;}}", GetOption("ContentFontColor"));
                // The screen comment separator takes its image from
                // SystemElementWorkPlaceLightDotLineNaming, the light variant of the work-area dot
                // line.
                strClientStyleSheetCode.AppendFormat("td.comments_separator{{background:url({0}) repeat-x center;height:20px;padding:5px;}}", SystemElementWorkPlaceLightDotLineNaming());
                // In "{0}}}" the {0} is the placeholder and the following }} becomes one literal
                // closing brace. The rule therefore ends without a trailing semicolon, which CSS
                // allows.
                strClientStyleSheetCode.AppendFormat("input.comments_textbox{{width:50%;border:solid 1px {0}}}", GetOption("ContentLightFontColor"));
                strClientStyleSheetCode.AppendFormat("textarea.comments_textarea{{width:100%;border:solid 1px {0}}}", GetOption("ContentLightFontColor"));
                // The comment button's border takes the full content color, darker than the light
                // borders of the text fields.
                strClientStyleSheetCode.AppendFormat("input.comments_button{{width:80px;border:solid 1px {0}}}", GetOption("ContentFontColor"));
                strClientStyleSheetCode.AppendFormat("span.comments_captcha{{color:{0};line-height:22px;}}", GetOption("ContentFontColor"));
                // Captcha errors on screen use ContentHighlightFontColor, the screen counterpart
                // of the red print variant.
                strClientStyleSheetCode.AppendFormat("span.comments_captcha_error{{color:{0};line-height:22px;}}", GetOption("ContentHighlightFontColor"));

                // 打印友好引擎

                strClientStyleSheetCode.AppendFormat("hr.PrintFriendlyCopyright{{border-bottom:solid 1px black;}}");
                // The print "powered by" link keeps the dotted underline style of ordinary links,
                // in print colors.
                strClientStyleSheetCode.AppendFormat("a.PrintFriendlyPoweredBy{{border-bottom:dotted 1px;}}");
                strClientStyleSheetCode.AppendFormat("a.PrintFriendlyPoweredBy:link {{color:black;}}");
                // Visited print links turn purple and hovered ones red with a solid underline,
                // following the usual browser link palette.
                strClientStyleSheetCode.AppendFormat("a.PrintFriendlyPoweredBy:visited{{color:purple;}}");
                strClientStyleSheetCode.AppendFormat("a.PrintFriendlyPoweredBy:hover{{color:red;border-bottom:solid 1px;}}");

                // 完整-NormalClientStyleSheet

                strClientStyleSheetCode.AppendFormat("body.CleanPage{{margin-left:5px;margin-top:5px;margin-right:5px;margin-bottom:5px;}}");
                // RenderPageTextureCss is inserted as the last part of the declaration block, just
                // before the brace made from "}}". Its output must therefore be complete
                // "property:value;" pairs. The centered text-align here works together with the
                // auto margins of the centered WorkPlace layout below.
                strClientStyleSheetCode.AppendFormat("body.NormalPage{{text-align:center;margin:0px;background-color:{0};padding:0px;margin:0px;width:100%;height:100%;{1}}}", GetOption("PageBackgroundColor"), RenderPageTextureCss(pClientImagesLogicalPath));


                // WorkPlaceFloat is trimmed and compared as text. "2" floats the work area left,
                // "3" floats it right, and any other value, including empty or unknown, centers it
                // with auto side margins. Each branch writes the same table.WorkPlace selector, so
                // exactly one version reaches the file.
                if (CommonHelper.GetOption("WorkPlaceFloat").Trim() == "2")
                {
                    // The left-floated form takes its margins from WorkPlaceOffset parts 0, 2 and
                    // 3 as top, bottom and left, and leaves out the right margin. If
                    // GetOptionInstance returned 10px, 20px, 30px and 40px for indexes 0 to 3, the
                    // result would be margin-top:10px;margin-bottom:30px;margin-left:40px. Border
                    // width part i pairs with border color part i, side by side in top, right,
                    // bottom, left order.
                    strClientStyleSheetCode.AppendFormat("table.WorkPlace{{float:left;margin-top:{0};margin-bottom:{1};margin-left:{2};padding:{3} {4} {5} {6};width:{7};background-color:{8};border-top:{9} solid {10};border-right:{11} solid {12};border-bottom:{13} solid {14};border-left:{15} solid {16}; }}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 3), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 3), CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 3), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 3)); 
                }
                else if (CommonHelper.GetOption("WorkPlaceFloat").Trim() == "3")
                {
                    // The right-floated form uses offset parts 0, 1 and 2 as top, right and bottom
                    // and leaves out the left margin. With parts 10px, 20px, 30px and 40px it
                    // would give margin-top:10px;margin-right:20px;margin-bottom:30px. The padding
                    // and border mapping is the same as in the left-floated branch.
                    strClientStyleSheetCode.AppendFormat("table.WorkPlace{{float:right;margin-top:{0};margin-right:{1};margin-bottom:{2};padding:{3} {4} {5} {6};width:{7};background-color:{8};border-top:{9} solid {10};border-right:{11} solid {12};border-bottom:{13} solid {14};border-left:{15} solid {16};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 3), CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 3), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 3)); 
                }
                else
                {
                    // The centered form keeps only the top and bottom offsets, parts 0 and 2, so
                    // every later placeholder is one number lower than in the floated branches: 0
                    // to 15 instead of 0 to 16. When editing, the indexes and the argument list
                    // must stay aligned, or AppendFormat throws a FormatException for a missing
                    // argument.
                    strClientStyleSheetCode.AppendFormat("table.WorkPlace{{margin-left:auto;margin-right:auto;margin-top:{0};margin-bottom:{1};padding:{2} {3} {4} {5};width:{6};background-color:{7};border-top:{8} solid {9};border-right:{10} solid {11};border-bottom:{12} solid {13};border-left:{14} solid {15};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlacePadding"), 3), CommonHelper.GetOption("WorkPlaceWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderWidth"), 3), CommonHelper.GetOptionInstance(CommonHelper.GetOption("WorkPlaceBorderColor"), 3)); 
                }

                // The inner work table fills the work area and repeats the first part of
                // ContentBackgroundColor. The two backgrounds therefore match wherever the inner
                // table does not reach.
                strClientStyleSheetCode.AppendFormat("table.WorkTable{{width:100%;height:100%;margin:0px;padding:0px;background-color:{0};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentBackgroundColor"), 0));
                // The shadow table fills the work-area width with no margin or padding of its own.
                strClientStyleSheetCode.AppendFormat("table.WorkPlaceShadow{{width:100%;margin:0px;padding:0px;}}");

                // The logo cell's size comes from LogoWidth and LogoHeight, and its text uses the
                // system menu color. Its padding takes LogoOffset parts 0 to 3 in top, right,
                // bottom, left order. nowrap keeps the logo text on one line.
                strClientStyleSheetCode.AppendFormat("td.Logo{{text-align:left;width:{0};height:{1};color:{2};padding:{3} {4} {5} {6};white-space:nowrap;vertical-align:top;}}", CommonHelper.GetOption("LogoWidth"), CommonHelper.GetOption("LogoHeight"), CommonHelper.GetOption("SystemMenuFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("LogoOffset"), 3));
                // The system menu cell is right-aligned, with padding from SystemMenuOffset parts
                // 0 to 3 in top, right, bottom, left order.
                strClientStyleSheetCode.AppendFormat("td.SystemMenu{{text-align:right;color:{0};padding:{1} {2} {3} {4};white-space:nowrap;vertical-align:top;}}", CommonHelper.GetOption("SystemMenuFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SystemMenuOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SystemMenuOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SystemMenuOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SystemMenuOffset"), 3));

                string strBreadcrumbFontBold;
                
                // An empty bold string makes the trailing placeholder of each breadcrumb rule add
                // nothing, so the text keeps its normal weight.
                strBreadcrumbFontBold = "";
                // The option is trimmed and lowercased before the comparison, so " TRUE " turns
                // bold on, while "1" or "yes" leave it off. The declaration already ends in a
                // semicolon because it is appended as the last item in the block.
                if (CommonHelper.GetOption("BreadcrumbFontBold").Trim().ToLower() == "true") strBreadcrumbFontBold = "font-weight:bold;";
                // The line height is derived from the same BreadcrumbFontSize option through
                // CalculateLineHeightByFontSize, so changing the font size also changes the line
                // spacing.
                strClientStyleSheetCode.AppendFormat("a.Breadcrumb{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("BreadcrumbFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("BreadcrumbFontSize")), strBreadcrumbFontBold);
                // All three breadcrumb link states use the same breadcrumb color. Hover is marked
                // by an underline instead of a color change.
                strClientStyleSheetCode.AppendFormat("a.Breadcrumb:link {{color:{0};}}", CommonHelper.GetOption("BreadcrumbFontColor"));
                strClientStyleSheetCode.AppendFormat("a.Breadcrumb:visited{{color:{0};}}", CommonHelper.GetOption("BreadcrumbFontColor"));
                strClientStyleSheetCode.AppendFormat("a.Breadcrumb:hover{{color:{0};text-decoration:underline;border:0px;}}", CommonHelper.GetOption("BreadcrumbFontColor"));

                // The side bar cell's padding uses SideBarOffset parts 0 to 3, and
                // RenderSideBarAreaTextureCss fills the last slot just before the closing brace.
                // Its output must be complete declarations for the same reason as the page
                // texture.
                strClientStyleSheetCode.AppendFormat("td.SideBar{{width:{0};background-color:{1};padding:{2} {3} {4} {5};text-align:left;vertical-align:top;{6}}}", CommonHelper.GetOption("SideBarWidth"), CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SideBarOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SideBarOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SideBarOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("SideBarOffset"), 3), RenderSideBarAreaTextureCss(pClientImagesLogicalPath));
                // A filler cell the width of the side bar and the height of the page bar, painted
                // in the side bar color.
                strClientStyleSheetCode.AppendFormat("td.SideBarBlow{{width:{0};height:{1};background-color:{2};}}", CommonHelper.GetOption("SideBarWidth"), CommonHelper.GetOption("PageBarHeight"), CommonHelper.GetOption("SideBarBackgroundColor"));

                // Content padding comes from ContentAreaPadding parts 0 to 3 in top, right,
                // bottom, left order.
                strClientStyleSheetCode.AppendFormat("td.KnowledgeArea{{padding:{0} {1} {2} {3};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPadding"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPadding"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPadding"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPadding"), 3));
                // The variant for pages without the page menu reads a separate option,
                // ContentAreaPaddingWithSideBarHidden, so its padding can be set on its own.
                strClientStyleSheetCode.AppendFormat("td.KnowledgeAreaWithPageMenuHidden{{padding:{0} {1} {2} {3};}}", CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPaddingWithSideBarHidden"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPaddingWithSideBarHidden"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPaddingWithSideBarHidden"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("ContentAreaPaddingWithSideBarHidden"), 3));
                
                string strBreadcrumbFontBold2;

                // This second bold string is built from the same BreadcrumbFontBold option in the
                // same way as the first. It is used only by the breadcrumb container rules below.
                strBreadcrumbFontBold2 = "";
                if (CommonHelper.GetOption("BreadcrumbFontBold").Trim().ToLower() == "true") strBreadcrumbFontBold2 = "font-weight:bold;";
                // BreadcrumbStyle "1" or "3" left-aligns the breadcrumb. Every other value,
                // including empty, takes the else branch and right-aligns it. Both branches emit
                // the same two selectors, so each appears in the file once.
                if (CommonHelper.GetOption("BreadcrumbStyle").Trim() == "1" || CommonHelper.GetOption("BreadcrumbStyle").Trim() == "3")
                {
                    // Eleven placeholders, in order: height, first part of the background color,
                    // text color, four offset parts, texture CSS, font size, computed line height
                    // and bold flag. The texture output goes into "{7};", so it is followed by a
                    // semicolon.
                    strClientStyleSheetCode.AppendFormat("td.BreadcrumbContainer{{height:{0};background-color:{1};color:{2};padding:{3} {4} {5} {6};text-align:left;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("BreadcrumbHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbBackgroundColor"), 0), CommonHelper.GetOption("BreadcrumbFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 3), RenderBreadcrumbTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("BreadcrumbFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("BreadcrumbFontSize")), strBreadcrumbFontBold2);
                    // The WithoutSideBar container is identical except that its texture comes from
                    // RenderBreadcrumbWithoutSideBarTextureCss.
                    strClientStyleSheetCode.AppendFormat("td.BreadcrumbContainerWithoutSideBar{{height:{0};background-color:{1};color:{2};padding:{3} {4} {5} {6};text-align:left;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("BreadcrumbHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbBackgroundColor"), 0), CommonHelper.GetOption("BreadcrumbFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 3), RenderBreadcrumbWithoutSideBarTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("BreadcrumbFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("BreadcrumbFontSize")), strBreadcrumbFontBold2);
                }
                else
                {
                    // The right-aligned form differs from the left-aligned one only in text-align.
                    // All eleven arguments are the same.
                    strClientStyleSheetCode.AppendFormat("td.BreadcrumbContainer{{height:{0};background-color:{1};color:{2};padding:{3} {4} {5} {6};text-align:right;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("BreadcrumbHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbBackgroundColor"), 0), CommonHelper.GetOption("BreadcrumbFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 3), RenderBreadcrumbTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("BreadcrumbFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("BreadcrumbFontSize")), strBreadcrumbFontBold2);
                    // The right-aligned WithoutSideBar variant, which again differs only in its
                    // texture helper.
                    strClientStyleSheetCode.AppendFormat("td.BreadcrumbContainerWithoutSideBar{{height:{0};background-color:{1};color:{2};padding:{3} {4} {5} {6};text-align:right;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("BreadcrumbHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbBackgroundColor"), 0), CommonHelper.GetOption("BreadcrumbFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("BreadcrumbOffset"), 3), RenderBreadcrumbWithoutSideBarTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("BreadcrumbFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("BreadcrumbFontSize")), strBreadcrumbFontBold2);
                }
                // BreadcrumbUnderLineStyle selects the strip under the breadcrumb: "2" a solid
                // line in the breadcrumb color, "3" a blank strip, and anything else a dotted-line
                // image. Each of the three versions is exactly 3px high.
                if (CommonHelper.GetOption("BreadcrumbUnderLineStyle").Trim() == "2")
                {
                    // The 1px solid line sits on top of the 3px strip, colored like the breadcrumb
                    // text.
                    strClientStyleSheetCode.AppendFormat("td.BreadcrumbContainerBottom{{height:3px;border-top:solid 1px {0};}}", CommonHelper.GetOption("BreadcrumbFontColor"));
                }
                else if (CommonHelper.GetOption("BreadcrumbUnderLineStyle").Trim() == "3")
                {
                    // Style "3" keeps the 3px strip but draws nothing in it.
                    strClientStyleSheetCode.AppendFormat("td.BreadcrumbContainerBottom{{height:3px;}}");
                }
                else
                {
                    // By default the breadcrumb dot-line image is tiled horizontally along the top
                    // of the strip.
                    strClientStyleSheetCode.AppendFormat("td.BreadcrumbContainerBottom{{height:3px;background:url({0}) repeat-x top center}}", SystemElementBreadcrumbDotLineNaming());
                }


                string strPageBarFontBold;
                
                // Page bar bold works like the breadcrumb flag: an empty string unless the
                // trimmed, lowercased option equals "true". The same string is reused by the
                // td.PageBar and a.PageBar rules.
                strPageBarFontBold = "";
                if (CommonHelper.GetOption("PageBarFontBold").Trim().ToLower() == "true") strPageBarFontBold = "font-weight:bold;";
                // ToLower has no effect on the digit values checked here. Styles "1" and "3"
                // left-align the page bar and everything else right-aligns it. Both branches emit
                // the same two selectors.
                if (CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "1" || CommonHelper.GetOption("PageBarStyle").Trim().ToLower() == "3")
                {
                    // Placeholders in order: height, PageBarOffset parts 0 to 3 for padding, text
                    // color, background color, texture CSS, font size, computed line height and
                    // bold flag.
                    strClientStyleSheetCode.AppendFormat("td.PageBar{{height:{0};padding:{1} {2} {3} {4};color:{5};background-color:{6};text-align:left;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("PageBarHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 3), CommonHelper.GetOption("PageBarFontColor"), CommonHelper.GetOption("PageBarBackgroundColor"), RenderPageBarTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("PageBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("PageBarFontSize")), strPageBarFontBold);
                    // The WithoutSideBar page bar differs only in its texture helper,
                    // RenderPageBarWithoutSideBarTextureCss.
                    strClientStyleSheetCode.AppendFormat("td.PageBarWithoutSideBar{{height:{0};padding:{1} {2} {3} {4};color:{5};background-color:{6};text-align:left;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("PageBarHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 3), CommonHelper.GetOption("PageBarFontColor"), CommonHelper.GetOption("PageBarBackgroundColor"), RenderPageBarWithoutSideBarTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("PageBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("PageBarFontSize")), strPageBarFontBold);

                }
                else
                {
                    // The right-aligned page bar is identical to the left-aligned one apart from
                    // text-align.
                    strClientStyleSheetCode.AppendFormat("td.PageBar{{height:{0};padding:{1} {2} {3} {4};color:{5};background-color:{6};text-align:right;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("PageBarHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 3), CommonHelper.GetOption("PageBarFontColor"), CommonHelper.GetOption("PageBarBackgroundColor"), RenderPageBarTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("PageBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("PageBarFontSize")), strPageBarFontBold);
                    strClientStyleSheetCode.AppendFormat("td.PageBarWithoutSideBar{{height:{0};padding:{1} {2} {3} {4};color:{5};background-color:{6};text-align:right;{7};font-size:{8};line-height:{9};{10}}}", CommonHelper.GetOption("PageBarHeight"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("PageBarOffset"), 3), CommonHelper.GetOption("PageBarFontColor"), CommonHelper.GetOption("PageBarBackgroundColor"), RenderPageBarWithoutSideBarTextureCss(pClientImagesLogicalPath), CommonHelper.GetOption("PageBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("PageBarFontSize")), strPageBarFontBold);
                }
                // Page bar links repeat the validated page font, size, line height and bold flag
                // of the bar cell, so a link inside the bar looks the same as the bar's own text.
                strClientStyleSheetCode.AppendFormat("a.PageBar{{font-family:{0};text-decoration:none;border:0px;font-size:{1};line-height:{2};{3}}}", FontFamilyValidation(CommonHelper.GetOption("PageFontFamily")), CommonHelper.GetOption("PageBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("PageBarFontSize")), strPageBarFontBold);
                // Every page bar link state uses the page bar color, so hovering does not recolor.
                // The hover rule only removes the border.
                strClientStyleSheetCode.AppendFormat("a.PageBar:link {{color:{0};}}", CommonHelper.GetOption("PageBarFontColor"));
                strClientStyleSheetCode.AppendFormat("a.PageBar:visited{{color:{0};}}", CommonHelper.GetOption("PageBarFontColor"));
                strClientStyleSheetCode.AppendFormat("a.PageBar:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("PageBarFontColor"));
                // Separators between page bar links get 8px on each side, 16px of space in total.
                strClientStyleSheetCode.AppendFormat("span.PageBar {{color:{0};margin-left:8px;margin-right:8px;}}", CommonHelper.GetOption("PageBarFontColor"));

                string strCopyrightFontBold;
                
                strCopyrightFontBold = "";
                if (CommonHelper.GetOption("CopyrightFontBold").Trim().ToLower() == "true") strCopyrightFontBold = "font-weight:bold;";
                strClientStyleSheetCode.AppendFormat("td.CopyrightLeft{{width:{0};background-color:{1};color:{2};padding:0px;font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("SideBarWidth"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightBackgroundColorLeft"), 0), CommonHelper.GetOption("CopyrightFontColor"), CommonHelper.GetOption("CopyrightFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("CopyrightFontSize")), strCopyrightFontBold);
                strClientStyleSheetCode.AppendFormat("td.CopyrightCenter{{color:{0};padding:{1} 15px {2} {3};font-size:{4};line-height:{5};{6}}}", CommonHelper.GetOption("CopyrightFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightOffset"), 2), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightOffset"), 3), CommonHelper.GetOption("CopyrightFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("CopyrightFontSize")), strCopyrightFontBold);
                // The right cell takes parts 0, 1 and 2 and a fixed 15px on the left. Together
                // with the center cell that leaves 30px between the two texts.
                strClientStyleSheetCode.AppendFormat("td.CopyrightRight{{color:{0};padding:{1} {2} {3} 15px;font-size:{4};line-height:{5};{6}}}", CommonHelper.GetOption("CopyrightFontColor"), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightOffset"), 0), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightOffset"), 1), CommonHelper.GetOptionInstance(CommonHelper.GetOption("CopyrightOffset"), 2), CommonHelper.GetOption("CopyrightFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("CopyrightFontSize")), strCopyrightFontBold);

                strClientStyleSheetCode.AppendFormat("a.PoweredBy{{border-bottom:dotted 1px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("CopyrightFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("CopyrightFontSize")), strCopyrightFontBold);
                strClientStyleSheetCode.AppendFormat("a.PoweredBy:link {{color:{0};}}", CommonHelper.GetOption("CopyrightFontColor"));
                strClientStyleSheetCode.AppendFormat("a.PoweredBy:visited{{color:{0};}}", CommonHelper.GetOption("CopyrightFontColor"));
                strClientStyleSheetCode.AppendFormat("a.PoweredBy:hover{{color:{0};border-bottom:solid 1px;}}", CommonHelper.GetOption("CopyrightFontColor"));

                string strCultureFontBold;
                
                strCultureFontBold = "";
                // Culture link bold follows the same trimmed, case-insensitive "true" test, on
                // CultureFontBold.
                if (CommonHelper.GetOption("CultureFontBold").Trim().ToLower() == "true") strCultureFontBold = "font-weight:bold;";
                // Culture links are spaced 5px apart and have no underline until hovered.
                strClientStyleSheetCode.AppendFormat("a.Culture{{text-decoration:none;margin-left:5px;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("CultureFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("CultureFontSize")), strCultureFontBold);
                strClientStyleSheetCode.AppendFormat("a.Culture:link{{color:{0}}}", CommonHelper.GetOption("CultureFontColor"));
                strClientStyleSheetCode.AppendFormat("a.Culture:visited{{color:{0}}}", CommonHelper.GetOption("CultureFontColor"));
                strClientStyleSheetCode.AppendFormat("a.Culture:hover{{color:{0};text-decoration:underline}}", CommonHelper.GetOption("CultureHoverFontColor"));
                // The active culture link is underlined from the start. It uses the hover color in
                // every state, so it looks like an already-hovered link.
                strClientStyleSheetCode.AppendFormat("a.CultureActive{{text-decoration:underline;margin-left:5px;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("CultureFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("CultureFontSize")), strCultureFontBold);
                strClientStyleSheetCode.AppendFormat("a.CultureActive:link{{color:{0}}}", CommonHelper.GetOption("CultureHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.CultureActive:visited{{color:{0}}}", CommonHelper.GetOption("CultureHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.CultureActive:hover{{color:{0}}}", CommonHelper.GetOption("CultureHoverFontColor"));

                string strSystemMenuFontBold;
                
                strSystemMenuFontBold = "";
                // System menu bold works the same way, on SystemMenuFontBold.
                if (CommonHelper.GetOption("SystemMenuFontBold").Trim().ToLower() == "true") strSystemMenuFontBold = "font-weight:bold;";
                // System menu links share the menu font size and its computed line height.
                // Unvisited and visited take the menu color, and hover takes
                // SystemMenuHoverFontColor.
                strClientStyleSheetCode.AppendFormat("a.SystemMenu{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SystemMenuFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SystemMenuFontSize")), strSystemMenuFontBold);
                strClientStyleSheetCode.AppendFormat("a.SystemMenu:link {{color:{0};}}", CommonHelper.GetOption("SystemMenuFontColor"));
                strClientStyleSheetCode.AppendFormat("a.SystemMenu:visited{{color:{0};}}", CommonHelper.GetOption("SystemMenuFontColor"));
                strClientStyleSheetCode.AppendFormat("a.SystemMenu:hover{{color:{0};}}", CommonHelper.GetOption("SystemMenuHoverFontColor"));

                // The active system menu item uses the hover color in every state, so the current
                // item stays highlighted.
                strClientStyleSheetCode.AppendFormat("a.SystemMenuActive{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SystemMenuFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SystemMenuFontSize")), strSystemMenuFontBold);
                strClientStyleSheetCode.AppendFormat("a.SystemMenuActive:link {{color:{0};}}", CommonHelper.GetOption("SystemMenuHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.SystemMenuActive:visited{{color:{0};}}", CommonHelper.GetOption("SystemMenuHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.SystemMenuActive:hover{{color:{0};}}", CommonHelper.GetOption("SystemMenuHoverFontColor"));

                // FreeMenuStyle "1" adds the system-menu edit-tool styles to the admin builder.
                // The same check is repeated for the main, sub and page menus. With any other
                // value none of the *MenuTool classes are written.
                if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")
                {
                    // Tool links sit 2px from their neighbors. The margins are repeated in each
                    // state rule as well as the base rule.
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SystemMenuTool{{text-decoration:none;margin-left:2px;margin-right:2px;border:0px;}}");
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SystemMenuTool:link {{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("SystemMenuHoverFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SystemMenuTool:visited{{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("SystemMenuHoverFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SystemMenuTool:hover{{color:{0};text-decoration:underline;margin-left:2px;margin-right:2px;border:0px;}}", CommonHelper.GetOption("SystemMenuHoverFontColor"));
                    // Tool icons are fixed at 9x9 pixels with no visible border.
                    strClientStyleSheetCodeAdmin.AppendFormat("img.SystemMenuTool{{width:9px;height:9px;border:solid 0px black;}}");
                }

                // The site map's main entries reuse the grid highlight colors for background, text
                // and border.
                strClientStyleSheetCode.AppendFormat("div.SiteMapMainMenu{{background-color:{0};color:{1};border:solid 1px {2};font-weight:bold;padding-left:7px;margin-bottom:12px;}}", CommonHelper.GetOption("GridHighlightBackgroundColor"), CommonHelper.GetOption("GridHighlightFontColor"), CommonHelper.GetOption("GridHighlightBorderColor"));
                // Sub-menu entries are bold with tight 2px vertical spacing, and their markers are
                // drawn inside the item box.
                strClientStyleSheetCode.AppendFormat("ul.SiteMapSubMenu{{font-weight:bold;margin-top:2px;margin-bottom:2px;margin-left:0px;padding-top:2px;padding-bottom:2px;padding-left:0px;list-style-position:inside;}}");
                // Page entries are indented 20px by padding and 20px by margin, 40px deeper than
                // the sub-menu entries.
                strClientStyleSheetCode.AppendFormat("ul.SiteMapPageMenu{{margin-top:2px;padding-top:2px;margin-bottom:2px;padding-bottom:2px;padding-left:20px;margin-left:20px;list-style-position:inside;}}");
                
                string strMainMenuFontBold;
                
                strMainMenuFontBold = "";
                // Main menu bold uses MainMenuFontBold.
                if (CommonHelper.GetOption("MainMenuFontBold").Trim().ToLower() == "true") strMainMenuFontBold = "font-weight:bold;";
                // The base main menu rule already sets the inactive color, so the link is colored
                // even where the :link state does not apply.
                strClientStyleSheetCode.AppendFormat("a.MainMenu{{text-decoration:none;color:{0};border:0px;font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuInActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), strMainMenuFontBold);
                strClientStyleSheetCode.AppendFormat("a.MainMenu:link {{color:{0};}}", CommonHelper.GetOption("MainMenuInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.MainMenu:visited{{color:{0};}}", CommonHelper.GetOption("MainMenuInActiveFontColor"));
                // Hover keeps the inactive color, so hovering by itself does not recolor a main
                // menu link. The active color appears only on elements whose class is
                // MainMenuHover.
                strClientStyleSheetCode.AppendFormat("a.MainMenu:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("MainMenuInActiveFontColor"));
                // MainMenuHover has the same size, spacing and bold flag as MainMenu and uses the
                // active color in every state. Switching between the two classes only changes the
                // color.
                strClientStyleSheetCode.AppendFormat("a.MainMenuHover{{text-decoration:none;color:{0};border:0px;font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("MainMenuActiveFontColor"), CommonHelper.GetOption("MainMenuFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("MainMenuFontSize")), strMainMenuFontBold);
                strClientStyleSheetCode.AppendFormat("a.MainMenuHover:link {{color:{0};}}", CommonHelper.GetOption("MainMenuActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.MainMenuHover:visited{{color:{0};}}", CommonHelper.GetOption("MainMenuActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.MainMenuHover:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("MainMenuActiveFontColor"));

                // When free-menu editing is enabled, main menu tool links go into the admin sheet
                // in the active main menu color.
                if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")
                {
                    strClientStyleSheetCodeAdmin.AppendFormat("a.MainMenuTool{{text-decoration:none;margin-left:2px;margin-right:2px;border:0px;}}");
                    strClientStyleSheetCodeAdmin.AppendFormat("a.MainMenuTool:link {{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("MainMenuActiveFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.MainMenuTool:visited{{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("MainMenuActiveFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.MainMenuTool:hover{{color:{0};text-decoration:underline;margin-left:2px;margin-right:2px;border:0px;}}", CommonHelper.GetOption("MainMenuActiveFontColor"));
                    // Main menu tool icons use the same 9x9 size as the system menu tool icons.
                    strClientStyleSheetCodeAdmin.AppendFormat("img.MainMenuTool{{width:9px;height:9px;border:solid 0px black;}}");
                }

                string strSubMenuFontBold;

                // The sub-menu bold string is filled inside whichever branch runs, from a
                // different option in each.
                strSubMenuFontBold = "";
                // Only layout template "3" styles sub-menus from their own SubMenuFontSize and
                // SubMenuFontBold options. Every other template, including an empty value, uses
                // the side bar's size and bold setting.
                if (CommonHelper.GetOption("LayoutTemplate").Trim().ToLower() == "3")
                {
                    if (CommonHelper.GetOption("SubMenuFontBold").Trim().ToLower() == "true") strSubMenuFontBold = "font-weight:bold;";
                    // Inactive sub-menu links use the inactive color at rest and the active color
                    // on hover.
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SubMenuFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SubMenuFontSize")), strSubMenuFontBold);
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu:link {{color:{0};}}", CommonHelper.GetOption("SubMenuInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu:visited{{color:{0};}}", CommonHelper.GetOption("SubMenuInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    // The active sub-menu link uses the active color in all three states.
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SubMenuFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SubMenuFontSize")), strSubMenuFontBold);
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu:link {{color:{0};}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu:visited{{color:{0};}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                }
                else
                {
                    // Outside template "3" the sub-menu follows SideBarFontBold, so sub-menus and
                    // side bar text switch to bold together.
                    if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strSubMenuFontBold = "font-weight:bold;";
                    // Sub-menu size and line height come from SideBarFontSize in this branch,
                    // while the colors are still the sub-menu options.
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strSubMenuFontBold);
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu:link {{color:{0};}}", CommonHelper.GetOption("SubMenuInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu:visited{{color:{0};}}", CommonHelper.GetOption("SubMenuInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.InActiveSubMenu:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    // The active sub-menu rule mirrors the inactive one, with the active color in
                    // every state.
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strSubMenuFontBold);
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu:link {{color:{0};}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu:visited{{color:{0};}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("a.ActiveSubMenu:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                }

                // Sub-menu tool links use the active sub-menu color and are written only when
                // FreeMenuStyle is "1".
                if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")
                {
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SubMenuTool{{text-decoration:none;margin-left:2px;margin-right:2px;border:0px;}}");
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SubMenuTool:link {{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SubMenuTool:visited{{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.SubMenuTool:hover{{color:{0};text-decoration:underline;margin-left:2px;margin-right:2px;border:0px;}}", CommonHelper.GetOption("SubMenuActiveFontColor"));
                    // Sub-menu tool icons are the same 9x9 size as the other menu tools.
                    strClientStyleSheetCodeAdmin.AppendFormat("img.SubMenuTool{{width:9px;height:9px;border:solid 0px black;}}");
                }

                string strSideBarFontBold;

                strSideBarFontBold = "";
                // The page menu bold string also follows SideBarFontBold. It is used by the panel
                // cell and both page menu link classes below.
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strSideBarFontBold = "font-weight:bold;";
                // The page menu content cell has 8px of padding on the page menu background color.
                strClientStyleSheetCode.AppendFormat("td.PageMenuContentContainer{{width:100%;padding:8px;background-color:{0};border:solid 0px {1};}}", CommonHelper.GetOption("PageMenuBackgroundColor"), CommonHelper.GetOption("PageMenuBorderColor"));
                // The background shorthand sets the page menu background color and tiles the
                // page-menu dot line along the bottom of each panel, so the dot line acts as a
                // separator between panels.
                strClientStyleSheetCode.AppendFormat("td.PageMenuContentPanel{{width:100%;padding-top:6px;padding-bottom:6px;color:{0};background:{1} url({2}) repeat-x bottom;font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("PageMenuInActiveFontColor"), CommonHelper.GetOption("PageMenuBackgroundColor"), SystemElementPageMenuDotLineNaming(), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strSideBarFontBold);
                // List line height is derived from SideBarFontSize, the same source as the page
                // menu link text.
                strClientStyleSheetCode.AppendFormat("ul.PageMenu{{padding-left:7px;margin-left:7px;padding-top:5px;margin-top:5px;line-height:{0};}}", CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                // The browser's bullet is turned off with list-style-type and list-style-image set
                // to none. Instead the active icon is drawn as a background at the left edge,
                // vertically centered. Its URL is the images folder followed directly by the
                // naming helper's result.
                strClientStyleSheetCode.AppendFormat("li.ActivePageMenu{{list-style-position:inside;background:url({0}{1}) left center no-repeat;list-style-type:none;list-style-image:none;}}", pClientImagesLogicalPath, SystemElementActivePageMenuIconNaming(pClientImagesLogicalPath));
                // Inactive items use the inactive page-menu icon, the same one used by
                // p.PageDirectoryOutline.
                strClientStyleSheetCode.AppendFormat("li.InActivePageMenu{{list-style-position:inside;background:url({0}{1}) left center no-repeat;list-style-type:none;list-style-image:none;}}", pClientImagesLogicalPath, SystemElementInActivePageMenuIconNaming(pClientImagesLogicalPath));
                // Table-based page menu rows carry the same icons as the list items, for menus
                // rendered as tables.
                strClientStyleSheetCode.AppendFormat("table.ActivePageMenu{{background:url({0}{1}) left center no-repeat;}}", pClientImagesLogicalPath, SystemElementActivePageMenuIconNaming(pClientImagesLogicalPath));
                strClientStyleSheetCode.AppendFormat("table.InActivePageMenu{{background:url({0}{1}) left center no-repeat;}}", pClientImagesLogicalPath, SystemElementInActivePageMenuIconNaming(pClientImagesLogicalPath));

                // Page menu links keep a 3px right margin, repeated in every state rule, and the
                // side bar font size and bold setting.
                strClientStyleSheetCode.AppendFormat("a.InActivePageMenu{{text-decoration:none;margin-right:3px;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strSideBarFontBold);
                // Inactive page links use the inactive color for :link and :visited, and the
                // active color on hover.
                strClientStyleSheetCode.AppendFormat("a.InActivePageMenu:link {{color:{0};margin-right:3px;}}", CommonHelper.GetOption("PageMenuInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.InActivePageMenu:visited{{color:{0};margin-right:3px;}}", CommonHelper.GetOption("PageMenuInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.InActivePageMenu:hover{{color:{0};margin-right:3px;border:0px;}}", CommonHelper.GetOption("PageMenuActiveFontColor"));
                // The active page link uses the active color in all states.
                strClientStyleSheetCode.AppendFormat("a.ActivePageMenu{{text-decoration:none;margin-right:3px;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strSideBarFontBold);
                strClientStyleSheetCode.AppendFormat("a.ActivePageMenu:link {{color:{0};margin-right:3px;}}", CommonHelper.GetOption("PageMenuActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.ActivePageMenu:visited{{color:{0};margin-right:3px;}}", CommonHelper.GetOption("PageMenuActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.ActivePageMenu:hover{{color:{0};margin-right:3px;border:0px;}}", CommonHelper.GetOption("PageMenuActiveFontColor"));

                // Page menu tool links are the last of the four menu tool groups, written to the
                // admin sheet only when FreeMenuStyle is "1".
                if (CommonHelper.GetOption("FreeMenuStyle").Trim() == "1")
                {
                    strClientStyleSheetCodeAdmin.AppendFormat("a.PageMenuTool{{text-decoration:none;margin-left:2px;margin-right:2px;border:0px;}}");
                    strClientStyleSheetCodeAdmin.AppendFormat("a.PageMenuTool:link {{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("PageMenuActiveFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.PageMenuTool:visited{{color:{0};margin-left:2px;margin-right:2px;}}", CommonHelper.GetOption("PageMenuActiveFontColor"));
                    strClientStyleSheetCodeAdmin.AppendFormat("a.PageMenuTool:hover{{color:{0};text-decoration:underline;margin-left:2px;margin-right:2px;border:0px;}}", CommonHelper.GetOption("PageMenuActiveFontColor"));
                    // Page menu tool icons keep the shared 9x9 size.
                    strClientStyleSheetCodeAdmin.AppendFormat("img.PageMenuTool{{width:9px;height:9px;border:solid 0px black;}}");
                }

                // Free-menu icons are 5x7 and nudged 1px to the right. These and all free_menu
                // rules below go to the admin builder whatever FreeMenuStyle is set to.
                strClientStyleSheetCodeAdmin.AppendFormat("img.free_menu_icon{{width:5px;height:7px;border:solid 0px black;position:relative;left:1px;}}");
                // Free-menu links use a fixed dark gray and turn red on hover. They do not use any
                // color options.
                strClientStyleSheetCodeAdmin.AppendFormat("a.free_menu{{text-decoration:none;color:#5d5d5d;border:0px;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("a.free_menu:link {{text-decoration:none;color:#5d5d5d;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("a.free_menu:visited{{text-decoration:none;color:#5d5d5d;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("a.free_menu:hover{{text-decoration:none;color:#ff0000;}}");
                // Each free-menu panel is a table and a cell of the same size, hidden and placed
                // at 0,0 in absolute position at z-index 10000, above the 5000 to 5002 upload
                // layers. No rule here shows them or moves them.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_main_center{{width:252px;height:198px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                // Panel text starts 55px from the left and 27px from the top, inside the panel's
                // background image from the shared images path. The center, left and right
                // variants differ only in the image name; their size is the same.
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_main_center{{width:252px;height:198px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_main_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // The left-aligned main panel has the same 252x198 size as the center one.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_main_left{{width:252px;height:198px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_main_left{{width:252px;height:198px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_main_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_main_right{{width:252px;height:198px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_main_right{{width:252px;height:198px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_main_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Admin panels are shorter, at 144px. Each table and its cell carry the same
                // height, and the pair should be kept equal when one changes.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_admin_center{{width:252px;height:144px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_admin_center{{width:252px;height:144px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_admin_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // The left and right admin variants share the 252x144 size.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_admin_left{{width:252px;height:144px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_admin_left{{width:252px;height:144px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_admin_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_admin_right{{width:252px;height:144px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_admin_right{{width:252px;height:144px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_admin_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // System entry panels are 145px high, one pixel taller than the admin panels.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_system_entry_center{{width:252px;height:145px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_system_entry_center{{width:252px;height:145px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_system_entry_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_system_entry_left{{width:252px;height:145px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_system_entry_left{{width:252px;height:145px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_system_entry_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_system_entry_right{{width:252px;height:145px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_system_entry_right{{width:252px;height:145px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_system_entry_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // System panels are 224px high, the tallest size. The sub and page panels below
                // use it as well.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_system_center{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_system_center{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_system_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_system_left{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_system_left{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_system_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_system_right{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_system_right{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_system_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Sub-menu panels share the 224px system height and differ only in their image
                // names.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_sub_center{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_sub_center{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_sub_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_sub_left{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_sub_left{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_sub_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_sub_right{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_sub_right{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_sub_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Forum panels use the same 198px height as the main panels.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_forum_center{{width:252px;height:198px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_forum_center{{width:252px;height:198px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_forum_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_forum_left{{width:252px;height:198px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_forum_left{{width:252px;height:198px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_forum_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_forum_right{{width:252px;height:198px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_forum_right{{width:252px;height:198px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_forum_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Page panels are 224px high, the same as the system and sub panels.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_page_center{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_page_center{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_page_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_page_left{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_page_left{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_page_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_page_right{{width:252px;height:224px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_page_right{{width:252px;height:224px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_page_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Knowledge panels are 197px high.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_knowledge_center{{width:252px;height:197px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_knowledge_center{{width:252px;height:197px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_knowledge_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_knowledge_left{{width:252px;height:197px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_knowledge_left{{width:252px;height:197px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_knowledge_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_knowledge_right{{width:252px;height:197px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_knowledge_right{{width:252px;height:197px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_knowledge_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // Folder panels are 199px high, the same as the banner-layer panels below.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_folder_center{{width:252px;height:199px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_folder_center{{width:252px;height:199px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_folder_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_folder_left{{width:252px;height:199px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_folder_left{{width:252px;height:199px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_folder_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_folder_right{{width:252px;height:199px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_folder_right{{width:252px;height:199px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_folder_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // File panels are the smallest, at 118px.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_file_center{{width:252px;height:118px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_file_center{{width:252px;height:118px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_file_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_file_left{{width:252px;height:118px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_file_left{{width:252px;height:118px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_file_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_file_right{{width:252px;height:118px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_file_right{{width:252px;height:118px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_file_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                // The class names spell out bannerlayer, but the image files use the shorter bl
                // prefix, such as free_menu_panel_bl_center.gif. Renaming either side breaks the
                // match.
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_bannerlayer_center{{width:252px;height:199px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_bannerlayer_center{{width:252px;height:199px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_bl_center.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_bannerlayer_left{{width:252px;height:199px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_bannerlayer_left{{width:252px;height:199px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_bl_left.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));
                strClientStyleSheetCodeAdmin.AppendFormat("table.free_menu_panel_bannerlayer_right{{width:252px;height:199px;display:none;z-index:10000;left:0px;top:0px;position:absolute;}}");
                strClientStyleSheetCodeAdmin.AppendFormat("td.free_menu_panel_bannerlayer_right{{width:252px;height:199px;padding-left:55px;padding-top:27px;font-size:12px;line-height:26px;color:#505050;background-image:url({0}free_menu_panel_bl_right.gif);background-position:center top;background-repeat:no-repeat;cursor:pointer;text-align:left;vertical-align:top;}}", GetImagesLogicalPathFromClientImagesLogicalPath(pClientImagesLogicalPath));

                // Grid title cells are 28px high. Their border, background and text colors come
                // from three GridTitle options, in that order.
                strClientStyleSheetCode.AppendFormat("td.GridTitle{{height:28px;border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridTitleBorderColor"), CommonHelper.GetOption("GridTitleBackgroundColor"), CommonHelper.GetOption("GridTitleFontColor"));
                // The right-aligned title cell repeats the title colors with text-align:right.
                strClientStyleSheetCode.AppendFormat("td.GridTitleRight{{height:28px;border:solid 1px {0};background-color:{1};color:{2};text-align:right;}}", CommonHelper.GetOption("GridTitleBorderColor"), CommonHelper.GetOption("GridTitleBackgroundColor"), CommonHelper.GetOption("GridTitleFontColor"));
                // Compact grid cells get only 6px of padding above and below.
                strClientStyleSheetCode.AppendFormat("td.GridShrink{{padding-top:6px;padding-bottom:6px;}}");
                // Normal and highlighted grid cells differ only in their three color options.
                strClientStyleSheetCode.AppendFormat("td.GridNormal{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridNormalBorderColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("td.GridHighlight{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridHighlightBorderColor"), CommonHelper.GetOption("GridHighlightBackgroundColor"), CommonHelper.GetOption("GridHighlightFontColor"));

                // The Wizard step cell swaps the title colors: its background is the title font
                // color and its text is the title background color, so it shows inverted.
                strClientStyleSheetCode.AppendFormat("td.Wizard{{width:20%;text-align:center;background-color:{0};color:{1};}}", CommonHelper.GetOption("GridTitleFontColor"), CommonHelper.GetOption("GridTitleBackgroundColor"));
                // The Previous and Next cells take 40% each and the step cell takes 20%, which
                // adds up to 100% of the wizard row.
                strClientStyleSheetCode.AppendFormat("td.WizardPrevious{{width:40%;text-align:left;background-color:{0};color:{1};}}", CommonHelper.GetOption("GridTitleBackgroundColor"), CommonHelper.GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.WizardNext{{width:40%;text-align:right;background-color:{0};color:{1};}}", CommonHelper.GetOption("GridTitleBackgroundColor"), CommonHelper.GetOption("GridTitleFontColor"));

                // Dot-lined grid cells have no border box. The background shorthand sets the
                // normal grid color and tiles the grid dot line along the bottom.
                strClientStyleSheetCode.AppendFormat("td.GridNormalGrid{{border:0px;background:{0} url({1}) repeat-x bottom;color:{2};}}", CommonHelper.GetOption("GridNormalBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridNormalFontColor"));
                // The LR, L and R variants add 1px side borders in the grid border color to the
                // left, right or both sides. {0} appears twice in the LR format to color both
                // sides.
                strClientStyleSheetCode.AppendFormat("td.GridNormalGridLR{{border-left:solid 1px {0};border-right:solid 1px {0};border-top:0px;border-bottom:0px;background:{1} url({2}) repeat-x bottom;color:{3};}}", CommonHelper.GetOption("GridNormalBorderColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("td.GridNormalGridL{{border-left:solid 1px {0};border-right:0px;border-top:0px;border-bottom:0px;background:{1} url({2}) repeat-x bottom;color:{3};}}", CommonHelper.GetOption("GridNormalBorderColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("td.GridNormalGridR{{border-right:solid 1px {0};border-left:0px;border-top:0px;border-bottom:0px;background:{1} url({2}) repeat-x bottom;color:{3};}}", CommonHelper.GetOption("GridNormalBorderColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridNormalFontColor"));

                // Title-grid cells reuse the normal grid dot-line image, with the title background
                // and text colors.
                strClientStyleSheetCode.AppendFormat("td.GridTitleGrid{{border:0px;background:{0} url({1}) repeat-x bottom;color:{2};}}", CommonHelper.GetOption("GridTitleBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridTitleFontColor"));
                // Title-grid side-border variants mirror the normal ones with title colors.
                strClientStyleSheetCode.AppendFormat("td.GridTitleGridLR{{border-left:solid 1px {0};border-right:solid 1px {0};border-top:0px;border-bottom:0px;background:{1} url({2}) repeat-x bottom;color:{3};}}", CommonHelper.GetOption("GridTitleBorderColor"), CommonHelper.GetOption("GridTitleBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.GridTitleGridL{{border-left:solid 1px {0};border-right:0px;border-top:0px;border-bottom:0px;background:{1} url({2}) repeat-x bottom;color:{3};}}", CommonHelper.GetOption("GridTitleBorderColor"), CommonHelper.GetOption("GridTitleBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.GridTitleGridR{{border-right:solid 1px {0};border-left:0px;border-top:0px;border-bottom:0px;background:{1} url({2}) repeat-x bottom;color:{3};}}", CommonHelper.GetOption("GridTitleBorderColor"), CommonHelper.GetOption("GridTitleBackgroundColor"), SystemElementGridNormalDotLineNaming(), CommonHelper.GetOption("GridTitleFontColor"));

                // Text-block cells keep the full normal-grid border and add 20px padding with a
                // 25px line height.
                strClientStyleSheetCode.AppendFormat("td.GridNormalText{{border:solid 1px {0};background-color:{1};color:{2};padding:20px;line-height:25px;}}", CommonHelper.GetOption("GridNormalBorderColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), CommonHelper.GetOption("GridNormalFontColor"));

                // The bold panel title in normal grid colors is underlined by the same grid dot
                // line as the cells.
                strClientStyleSheetCode.AppendFormat("td.GridNormalTitle{{width:100%;padding-top:6px;padding-bottom:6px;color:{0};background:{1} url({2}) repeat-x bottom;font-weight:bold;}}", CommonHelper.GetOption("GridNormalFontColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), SystemElementGridNormalDotLineNaming());

                // Text spans that recolor inline text with each grid's font color, for use inside
                // cells of another style.
                strClientStyleSheetCode.AppendFormat("span.GridTitle{{color:{0};}}", CommonHelper.GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("span.GridNormal{{color:{0};}}", CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("span.GridHighlight{{color:{0};}}", CommonHelper.GetOption("GridHighlightFontColor"));
                strClientStyleSheetCode.AppendFormat("span.WorkPlaceHighlight{{color:{0};}}", CommonHelper.GetOption("ContentLinkHoverFontColor"));
                // The title highlight span takes the title hover color and resets the weight to
                // normal.
                strClientStyleSheetCode.AppendFormat("span.GridTitleHighlight{{font-weight:normal;color:{0};}}", CommonHelper.GetOption("GridTitleHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("span.GridNormalHighlight{{color:{0};}}", CommonHelper.GetOption("GridNormalHoverFontColor"));
                // The highlight-highlight span is the only one of these spans that is bold.
                strClientStyleSheetCode.AppendFormat("span.GridHighlightHighlight{{color:{0};font-weight:bold;}}", CommonHelper.GetOption("GridHighlightHoverFontColor"));

                // Code boxes derive their colors from the grid options: the background is
                // lightened by 8, the text darkened by 8 and the border darkened by 8 through
                // ColorLighter and ColorDarker. overflow:hidden gives the 200px-high box no scroll
                // bars.
                strClientStyleSheetCode.AppendFormat("textarea.Code{{background-color:{0};color:{1};border:solid 1px {2};width:100%;height:200px;overflow:hidden;}}", ColorLighter(CommonHelper.GetOption("GridNormalBackgroundColor"), 8), ColorDarker(CommonHelper.GetOption("GridNormalFontColor"), 8), ColorDarker(CommonHelper.GetOption("GridNormalBackgroundColor"), 8));
                // Code spans use the same three derived colors as the code textarea. display:block
                // with clear:left starts each one below any floats.
                strClientStyleSheetCode.AppendFormat("span.Code{{padding:22px;line-height:22px;background-color:{0};color:{1};border:solid 1px {2};clear:left;display:block;}}", ColorLighter(CommonHelper.GetOption("GridNormalBackgroundColor"), 8), ColorDarker(CommonHelper.GetOption("GridNormalFontColor"), 8), ColorDarker(CommonHelper.GetOption("GridNormalBackgroundColor"), 8));
                // Labels are bold, and display:table makes each one only as wide as its text.
                strClientStyleSheetCode.AppendFormat("span.Label{{font-weight:bold;clear:right;display:table;}}");
                // Separators come in two sizes: the plain ones use 10px margins and the S ones
                // 5px. The L and R forms keep only one side.
                strClientStyleSheetCode.AppendFormat("span.Separator{{margin-left:10px;margin-right:10px;}}");
                strClientStyleSheetCode.AppendFormat("span.SeparatorL{{margin-left:10px;}}");
                strClientStyleSheetCode.AppendFormat("span.SeparatorR{{margin-right:10px;}}");
                strClientStyleSheetCode.AppendFormat("span.SeparatorS{{margin-left:5px;margin-right:5px;}}");
                strClientStyleSheetCode.AppendFormat("span.SeparatorSL{{margin-left:5px;}}");
                strClientStyleSheetCode.AppendFormat("span.SeparatorSR{{margin-right:5px;}}");
                // The first run of digits in AutoScaleWidth gives the width. "980px" matches 980,
                // and 980 - 200 gives width:780px. If no digits are found, 600 is passed to
                // ReplaceNullInt as the fallback.
                strClientStyleSheetCode.AppendFormat("div.OverflowElement{{width:{0}px;height:150px;overflow:hidden;border:solid 1px {1};padding:22px; }}", ReplaceNullInt(Regex.Match(CommonHelper.GetOption("AutoScaleWidth"), "[\\d]+").Value, 600) - 200, CommonHelper.GetOption("GridNormalBorderColor"));
                // The error message uses the same digits minus 220, 20px narrower than the box
                // above it, and is shifted 10px in from the box's corner. For "980px" the width is
                // 760px.
                strClientStyleSheetCode.AppendFormat("div.OverflowElementErrorMessage{{position:absolute;display:none;width:{0}px;height:50px;margin-left:10px;margin-top:10px;z-index:10000;color:{1};overflow:hidden;border:0px; }}", ReplaceNullInt(Regex.Match(CommonHelper.GetOption("AutoScaleWidth"), "[\\d]+").Value, 600) - 220, CommonHelper.GetOption("GridNormalHoverFontColor"));
                // The tool column beside an overflow box is a fixed 40px wide, with the same 150px
                // height and padding as the box, and floats right.
                strClientStyleSheetCode.AppendFormat("div.OverflowElementTool{{width:40px;height:150px;border:solid 1px {0};padding:22px;float:right;white-space:nowrap;}}", CommonHelper.GetOption("GridNormalBorderColor"));
                // Fade-out tips are 22px bars in the grid highlight colors.
                strClientStyleSheetCode.AppendFormat("div.FadeoutTips{{height:22px;background-color:{0};color:{1};border:0px;padding-left:6px;padding-right:6px;}}", CommonHelper.GetOption("GridHighlightBackgroundColor"), CommonHelper.GetOption("GridHighlightFontColor"));

                strClientStyleSheetCode.AppendFormat("div.PositionAbsolute{{position:absolute;}}");

                // Banner layer buttons are 20x18 boxes. The 18px line height equals the box
                // height, so one line of 10px text sits vertically centered.
                strClientStyleSheetCode.AppendFormat("div.BannerLayer{{width:20px;height:18px;border:solid 1px {0};background-color:{1};color:{2};line-height:18px;font-size:10px;text-align:center;float:right;margin-left:5px;white-space:nowrap;cursor:pointer;}}", CommonHelper.GetOption("GridNormalBorderColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), CommonHelper.GetOption("GridNormalFontColor"));
                // The active button rule changes only border and colors. It is meant to be
                // combined with BannerLayer, which supplies the size.
                strClientStyleSheetCode.AppendFormat("div.BannerLayerActive{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridHighlightBorderColor"), CommonHelper.GetOption("GridHighlightBackgroundColor"), CommonHelper.GetOption("GridHighlightFontColor"));

                // The label width is the first run of digits in ThumbnailWidth plus 20. "96px"
                // gives 96 + 20 = 116, and 100 is passed as the fallback when there are no digits.
                // IgnoreCase has no effect on a digit pattern.
                strClientStyleSheetCode.AppendFormat("input.ThumbnailLabel{{width:{0}px;height:18px;border:solid 1px {1};background-color:{2};color:{3};}}", ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailWidth"), @"\d+", RegexOptions.IgnoreCase).Value, 100) + 20, ColorDarker(CommonHelper.GetOption("GridNormalBackgroundColor"), 16), CommonHelper.GetOption("GridNormalBackgroundColor"), CommonHelper.GetOption("GridNormalFontColor"));

                // Thumbnail tool links use the normal grid color and switch to the grid hover
                // color on hover.
                strClientStyleSheetCode.AppendFormat("div.ThumbnailTool{{color:{0};}}", CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("a.ThumbnailTool:link{{color:{0};}}", CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("a.ThumbnailTool:visited{{color:{0};}}", CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("a.ThumbnailTool:hover{{color:{0};}}", CommonHelper.GetOption("GridNormalHoverFontColor"));
                // Thumbnail images add 20 to both configured dimensions, so 100x75 settings give
                // 120x95. The border is the grid background darkened by 16.
                strClientStyleSheetCode.AppendFormat("img.Thumbnail{{width:{0}px;height:{1}px;border:solid 1px {2};cursor:pointer;}}", ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailWidth"), @"\d+", RegexOptions.IgnoreCase).Value, 100) + 20, ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailHeight"), @"\d+", RegexOptions.IgnoreCase).Value, 100) + 20, ColorDarker(CommonHelper.GetOption("GridNormalBackgroundColor"), 16));
                // The hover thumbnail keeps the same size, so switching class does not move the
                // layout. It fades to 30 percent opacity and darkens the border by 128 instead of
                // 16.
                strClientStyleSheetCode.AppendFormat("img.ThumbnailHover{{width:{0}px;height:{1}px;border:solid 1px {2};-moz-opacity:0.3;opacity:.30;filter:alpha(opacity=30);cursor:pointer;}}", ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailWidth"), @"\d+", RegexOptions.IgnoreCase).Value, 100) + 20, ReplaceNullInt(Regex.Match(CommonHelper.GetOption("ThumbnailHeight"), @"\d+", RegexOptions.IgnoreCase).Value, 100) + 20, ColorDarker(CommonHelper.GetOption("GridNormalBackgroundColor"), 128));

                // Grid title links have no underline or border and switch to the title hover color
                // on hover.
                strClientStyleSheetCode.AppendFormat("a.GridTitle{{text-decoration:none;border:0px;}}");
                strClientStyleSheetCode.AppendFormat("a.GridTitle:link {{color:{0};}}", CommonHelper.GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridTitle:visited{{color:{0};}}", CommonHelper.GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridTitle:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("GridTitleHoverFontColor"));
                // Highlighted title links are bold and use the hover color in every state.
                strClientStyleSheetCode.AppendFormat("a.GridTitleHighlight{{text-decoration:none;border:0px;font-weight:bold;}}");
                strClientStyleSheetCode.AppendFormat("a.GridTitleHighlight:link {{color:{0};}}", CommonHelper.GetOption("GridTitleHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridTitleHighlight:visited{{color:{0};}}", CommonHelper.GetOption("GridTitleHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridTitleHighlight:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("GridTitleHoverFontColor"));
                // Normal grid links keep the dotted-underline style of ordinary links.
                strClientStyleSheetCode.AppendFormat("a.GridNormal{{border-bottom:dotted 1px;}}");
                strClientStyleSheetCode.AppendFormat("a.GridNormal:link {{color:{0};}}", CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridNormal:visited{{color:{0};}}", CommonHelper.GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridNormal:hover{{color:{0};border-bottom:solid 1px;}}", CommonHelper.GetOption("GridNormalHoverFontColor"));
                // Highlighted normal links use the hover color in every state, with the same
                // dotted and solid underline behavior.
                strClientStyleSheetCode.AppendFormat("a.GridNormalHighlight{{border-bottom:dotted 1px;}}");
                strClientStyleSheetCode.AppendFormat("a.GridNormalHighlight:link {{color:{0};}}", CommonHelper.GetOption("GridNormalHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridNormalHighlight:visited{{color:{0};}}", CommonHelper.GetOption("GridNormalHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridNormalHighlight:hover{{color:{0};border-bottom:solid 1px;}}", CommonHelper.GetOption("GridNormalHoverFontColor"));
                // Links inside highlighted cells have no border and take the highlight hover color
                // on hover.
                strClientStyleSheetCode.AppendFormat("a.GridHighlight{{text-decoration:none;border:0px;}}");
                strClientStyleSheetCode.AppendFormat("a.GridHighlight:link {{color:{0};}}", CommonHelper.GetOption("GridHighlightFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridHighlight:visited{{color:{0};}}", CommonHelper.GetOption("GridHighlightFontColor"));
                strClientStyleSheetCode.AppendFormat("a.GridHighlight:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("GridHighlightHoverFontColor"));
                // Embedded frames use a lighter background (lightened by 128) and darker text
                // (darkened by 32) derived from the normal grid colors.
                strClientStyleSheetCode.AppendFormat("iframe.GridNormal{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridNormalBorderColor"), ColorLighter(CommonHelper.GetOption("GridNormalBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridNormalFontColor"), 32));
                // Buttons take the three colors of the grid they sit in, matching the cell styles
                // above.
                strClientStyleSheetCode.AppendFormat("input.GridTitleButton{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridTitleBorderColor"), CommonHelper.GetOption("GridTitleBackgroundColor"), CommonHelper.GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("input.GridNormalButton{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridNormalBorderColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), CommonHelper.GetOption("GridNormalFontColor"));
                // The highlighted normal button uses the grid hover color for both its border and
                // its text.
                strClientStyleSheetCode.AppendFormat("input.GridNormalButtonHighlight{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridNormalHoverFontColor"), CommonHelper.GetOption("GridNormalBackgroundColor"), CommonHelper.GetOption("GridNormalHoverFontColor"));
                strClientStyleSheetCode.AppendFormat("input.GridHighlightButton{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridHighlightBorderColor"), CommonHelper.GetOption("GridHighlightBackgroundColor"), CommonHelper.GetOption("GridHighlightFontColor"));
                // File inputs are full width and 19px high. They use the same lightened
                // backgrounds and darkened text as the text boxes below.
                strClientStyleSheetCode.AppendFormat("input.GridTitleFile{{width:100%;height:19px;border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridTitleBorderColor"), ColorLighter(CommonHelper.GetOption("GridTitleBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridTitleFontColor"), 32));
                strClientStyleSheetCode.AppendFormat("input.GridNormalFile{{width:100%;height:19px;border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridNormalBorderColor"), ColorLighter(CommonHelper.GetOption("GridNormalBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridNormalFontColor"), 32));
                strClientStyleSheetCode.AppendFormat("input.GridHighlightFile{{width:100%;height:19px;border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridHighlightBorderColor"), ColorLighter(CommonHelper.GetOption("GridHighlightBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridHighlightFontColor"), 32));
                // Text boxes in each grid style take the grid's border color, a background
                // lightened by 128 and text darkened by 32.
                strClientStyleSheetCode.AppendFormat("input.GridTitleTextBox{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridTitleBorderColor"), ColorLighter(CommonHelper.GetOption("GridTitleBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridTitleFontColor"), 32));
                strClientStyleSheetCode.AppendFormat("input.GridNormalTextBox{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridNormalBorderColor"), ColorLighter(CommonHelper.GetOption("GridNormalBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridNormalFontColor"), 32));
                strClientStyleSheetCode.AppendFormat("input.GridHighlightTextBox{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridHighlightBorderColor"), ColorLighter(CommonHelper.GetOption("GridHighlightBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridHighlightFontColor"), 32));
                // Textareas use the same color derivation as the text boxes of the same grid
                // style.
                strClientStyleSheetCode.AppendFormat("textarea.GridTitleTextBox{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridTitleBorderColor"), ColorLighter(CommonHelper.GetOption("GridTitleBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridTitleFontColor"), 32));
                strClientStyleSheetCode.AppendFormat("textarea.GridNormalTextBox{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridNormalBorderColor"), ColorLighter(CommonHelper.GetOption("GridNormalBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridNormalFontColor"), 32));
                strClientStyleSheetCode.AppendFormat("textarea.GridHighlightTextBox{{border:solid 1px {0};background-color:{1};color:{2};}}", CommonHelper.GetOption("GridHighlightBorderColor"), ColorLighter(CommonHelper.GetOption("GridHighlightBackgroundColor"), 128), ColorDarker(CommonHelper.GetOption("GridHighlightFontColor"), 32));

                string strFastTagFontBold;

                // Every side bar box (tags, access, links, login, info, content, search) computes
                // its own bold string from the same SideBarFontBold option.
                strFastTagFontBold = "";
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strFastTagFontBold = "font-weight:bold;";
                // The tag panel's size and line height also come from SideBarFontSize, so all side
                // bar boxes share one text size.
                strClientStyleSheetCode.AppendFormat("td.FastTagPanel{{width:100%;padding:8px;background-color:{0};border:solid 0px {1};color:{2};font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("FastTagBackgroundColor"), CommonHelper.GetOption("FastTagBorderColor"), CommonHelper.GetOption("FastTagInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastTagFontBold);
                // The tag title is bold whatever SideBarFontBold says, and is underlined by the
                // tag dot line.
                strClientStyleSheetCode.AppendFormat("td.FastTagTitle{{width:100%;padding-top:6px;padding-bottom:6px;color:{0};background:{1} url({2}) repeat-x bottom;font-size:{3};line-height:{4};font-weight:bold;}}", CommonHelper.GetOption("FastTagInActiveFontColor"), CommonHelper.GetOption("FastTagBackgroundColor"), SystemElementFastTagDotLineNaming(), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                strClientStyleSheetCode.AppendFormat("ul.FastTag{{padding-left:8px;margin-left:8px;padding-top:2px;margin-top:2px;}}");
                // The time list removes the top and bottom margins and padding that the plain tag
                // list keeps.
                strClientStyleSheetCode.AppendFormat("ul.FastTagTime{{padding-left:8px;margin-left:8px;padding-top:0px;margin-top:0px;padding-bottom:0px;margin-bottom:0px;}}");
                // Tag links use the inactive color at rest and the active color on hover.
                strClientStyleSheetCode.AppendFormat("a.FastTag{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastTagFontBold);
                strClientStyleSheetCode.AppendFormat("a.FastTag:link {{color:{0};}}", CommonHelper.GetOption("FastTagInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastTag:visited{{color:{0};}}", CommonHelper.GetOption("FastTagInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastTag:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("FastTagActiveFontColor"));

                string strFastAccessFontBold;

                strFastAccessFontBold = "";
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strFastAccessFontBold = "font-weight:bold;";
                // Quick-access panels use the same layout as the tag panel, with their own color
                // options.
                strClientStyleSheetCode.AppendFormat("td.FastAccessPanel{{width:100%;padding:8px;background-color:{0};border:solid 0px {1};color:{2};font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("FastAccessBackgroundColor"), CommonHelper.GetOption("FastAccessBorderColor"), CommonHelper.GetOption("FastAccessInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastAccessFontBold);
                strClientStyleSheetCode.AppendFormat("ul.FastAccess{{padding-left:8px;margin-left:8px;padding-top:2px;margin-top:2px;}}");
                // Quick-access links follow the inactive and active color pattern of the tag
                // links.
                strClientStyleSheetCode.AppendFormat("a.FastAccess{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastAccessFontBold);
                strClientStyleSheetCode.AppendFormat("a.FastAccess:link {{color:{0};}}", CommonHelper.GetOption("FastAccessInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastAccess:visited{{color:{0};}}", CommonHelper.GetOption("FastAccessInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastAccess:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("FastAccessActiveFontColor"));

                string strFastLinkFontBold;

                strFastLinkFontBold = "";
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strFastLinkFontBold = "font-weight:bold;";
                // Link panels repeat the same pattern with the FastLink options.
                strClientStyleSheetCode.AppendFormat("td.FastLinkPanel{{width:100%;padding:8px;background-color:{0};border:solid 0px {1};color:{2};font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("FastLinkBackgroundColor"), CommonHelper.GetOption("FastLinkBorderColor"), CommonHelper.GetOption("FastLinkInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLinkFontBold);
                strClientStyleSheetCode.AppendFormat("ul.FastLink{{padding-left:8px;margin-left:8px;padding-top:2px;margin-top:2px;}}");
                // Links inside link panels share the side bar font size and bold flag.
                strClientStyleSheetCode.AppendFormat("a.FastLink{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLinkFontBold);
                strClientStyleSheetCode.AppendFormat("a.FastLink:link {{color:{0};}}", CommonHelper.GetOption("FastLinkInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastLink:visited{{color:{0};}}", CommonHelper.GetOption("FastLinkInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastLink:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("FastLinkActiveFontColor"));

                string strFastLoginFontBold;

                strFastLoginFontBold = "";
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strFastLoginFontBold = "font-weight:bold;";
                // The login panel has 15px of padding, nearly twice the 8px of the tag, access and
                // link panels.
                strClientStyleSheetCode.AppendFormat("td.FastLoginPanel{{width:100%;padding:15px;background-color:{0};border:solid 0px {1};color:{2};font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("FastLoginBackgroundColor"), CommonHelper.GetOption("FastLoginBorderColor"), CommonHelper.GetOption("FastLoginInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLoginFontBold);
                // Login captions take 10% of the row width and the input cells take the rest.
                strClientStyleSheetCode.AppendFormat("td.FastLoginCaption{{color:{0};padding:5px;width:10%;text-align:left;font-size:{1};line-height:{2};{3}}}", CommonHelper.GetOption("FastLoginInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLoginFontBold);
                strClientStyleSheetCode.AppendFormat("td.FastLoginInput{{padding:5px;text-align:left;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLoginFontBold);
                // Login inputs span their cell and take three dedicated colors for background,
                // border and text.
                strClientStyleSheetCode.AppendFormat("input.FastLogin{{background-color:{0};border:solid 1px {1};color:{2};width:100%;font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("FastLoginInputBackgroundColor"), CommonHelper.GetOption("FastLoginInputBorderColor"), CommonHelper.GetOption("FastLoginInputFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLoginFontBold);
                // {0} is used for both the background and the border, so the login button's border
                // blends into its fill. It is a fixed 80x20.
                strClientStyleSheetCode.AppendFormat("input.FastLoginSubmit{{background-color:{0};border:solid 1px {0};color:{1};width:80px;height:20px;font-size:{2};line-height:{3};{4}}}", CommonHelper.GetOption("FastLoginBackgroundColor"), CommonHelper.GetOption("FastLoginInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLoginFontBold);
                // Login panel links follow the inactive and active color pattern.
                strClientStyleSheetCode.AppendFormat("a.FastLogin{{text-decoration:none;border:0px;font-size:{0};line-height:{1};{2}}}", CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastLoginFontBold);
                strClientStyleSheetCode.AppendFormat("a.FastLogin:link {{color:{0};}}", CommonHelper.GetOption("FastLoginInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastLogin:visited{{color:{0};}}", CommonHelper.GetOption("FastLoginInActiveFontColor"));
                strClientStyleSheetCode.AppendFormat("a.FastLogin:hover{{color:{0};border:0px;}}", CommonHelper.GetOption("FastLoginActiveFontColor"));

                string strFastInfoFontBold;

                strFastInfoFontBold = "";
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strFastInfoFontBold = "font-weight:bold;";
                // The info panel shares the login panel's 15px padding and uses the FastInfo
                // colors.
                strClientStyleSheetCode.AppendFormat("td.FastInfoPanel{{width:100%;padding:15px;background-color:{0};border:solid 0px {1};color:{2};font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("FastInfoBackgroundColor"), CommonHelper.GetOption("FastInfoBorderColor"), CommonHelper.GetOption("FastInfoInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastInfoFontBold);

                string strFastContentFontBold;

                strFastContentFontBold = "";
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strFastContentFontBold = "font-weight:bold;";
                // The content panel repeats the same 15px layout with the FastContent colors.
                strClientStyleSheetCode.AppendFormat("td.FastContentPanel{{width:100%;padding:15px;background-color:{0};border:solid 0px {1};color:{2};font-size:{3};line-height:{4};{5}}}", CommonHelper.GetOption("FastContentBackgroundColor"), CommonHelper.GetOption("FastContentBorderColor"), CommonHelper.GetOption("FastContentInActiveFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastContentFontBold);

                // FastSearchPosition is compared without Trim, unlike the other layout options, so
                // only an exact "2" gives the search table its configured width. Any other value
                // makes it full width.
                if (CommonHelper.GetOption("FastSearchPosition") == "2") strClientStyleSheetCode.AppendFormat("table.FastSearch{{width:{0};border:0px;}}", CommonHelper.GetOption("FastSearchWidth"));
                else strClientStyleSheetCode.AppendFormat("table.FastSearch{{width:100%;border:0px;}}");
                // The input cell asks for 99% and the submit cell for 1%. A table cell cannot
                // shrink below its content, so the submit cell ends up as wide as its button and
                // the input takes the rest.
                strClientStyleSheetCode.AppendFormat("td.FastSearch{{width:99%;padding-right:3px;}}");
                strClientStyleSheetCode.AppendFormat("td.FastSearchSubmit{{width:1%;padding-left:3px;}}");
                // The search input spans its cell and shows bold text in the three FastSearchInput
                // colors.
                strClientStyleSheetCode.AppendFormat("input.FastSearch{{background-color:{0};border:solid 1px {1};color:{2};width:100%;font-weight:bold;}}", CommonHelper.GetOption("FastSearchInputBackgroundColor"), CommonHelper.GetOption("FastSearchInputBorderColor"), CommonHelper.GetOption("FastSearchInputFontColor"));
                // The 24px submit button shows the search icon centered, without repeat, on the
                // input background color.
                strClientStyleSheetCode.AppendFormat("input.FastSearchSubmit{{background:{0} url({1}) no-repeat center center;border:solid 1px {2};color:{3};width:24px;cursor:pointer;}}", CommonHelper.GetOption("FastSearchInputBackgroundColor"), SystemElementSearchIconNaming(), CommonHelper.GetOption("FastSearchInputBorderColor"), CommonHelper.GetOption("FastSearchInputFontColor"));

                string strFastSearchFontBold;

                strFastSearchFontBold = "";
                if (CommonHelper.GetOption("SideBarFontBold").Trim().ToLower() == "true") strFastSearchFontBold = "font-weight:bold;";
                // The 50px left padding leaves room for the search handle image, drawn 8px from
                // the left and vertically centered.
                strClientStyleSheetCode.AppendFormat("td.FastSearchPanel{{width:100%;padding:8px;padding-left:50px;background-color:{0};border:solid 0px {1};color:{2};background-image:url({3});background-position:8px 50%;background-repeat:no-repeat;font-size:{4};line-height:{5};{6}}}", CommonHelper.GetOption("FastSearchBackgroundColor"), CommonHelper.GetOption("FastSearchBorderColor"), CommonHelper.GetOption("FastSearchInActiveFontColor"), SystemElementSearchHandleNaming(), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")), strFastSearchFontBold);

                // SideBarColumnStyle "2" gives bordered boxes with plain legends, "3" bordered
                // boxes with textured legends, and any other value plain-width boxes with
                // round-corner frames. Each branch styles the same set of side bar boxes
                // differently.
                if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "2")
                {
                    // Each box gets its configured width. Its cell gets 3px of padding, the side
                    // bar background and a solid border whose width comes from
                    // SideBarColumnBorderWidth and whose color is the box's own border color.
                    strClientStyleSheetCode.AppendFormat("table.PageMenuContainer{{width:{0};}}", CommonHelper.GetOption("PageMenuWidth"));
                    strClientStyleSheetCode.AppendFormat("td.PageMenuContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("PageMenuBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastTagContainer{{width:{0};}}", CommonHelper.GetOption("FastTagWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastTagContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastTagBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastAccessContainer{{width:{0};}}", CommonHelper.GetOption("FastAccessWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastAccessContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastAccessBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastLinkContainer{{width:{0};}}", CommonHelper.GetOption("FastLinkWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastLinkContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastLinkBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastLoginContainer{{width:{0};}}", CommonHelper.GetOption("FastLoginWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastLoginContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastLoginBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastInfoContainer{{width:{0};}}", CommonHelper.GetOption("FastInfoWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastInfoContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastInfoBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastContentContainer{{width:{0};}}", CommonHelper.GetOption("FastContentWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastContentContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastContentBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastSearchContainer{{width:{0};}}", CommonHelper.GetOption("FastSearchWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastSearchContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastSearchBorderColor"));

                    // Legend option "2" turns the legend cells into text headings in the legend
                    // color, with 15px padding. Any other value makes them compact icon rows.
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                    {
                        // The page menu legend drops its left padding, unlike the other legends in
                        // this branch.
                        strClientStyleSheetCode.AppendFormat("td.PageMenuLegendIcon{{width:100%;padding:15px;padding-left:0px;background-color:{0};color:{1};font-size:{2};line-height:{3};}}", CommonHelper.GetOption("PageMenuBackgroundColor"), CommonHelper.GetOption("PageMenuLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastTagLegendIcon{{width:100%;padding:15px;background-color:{0};color:{1};font-size:{2};line-height:{3};}}", CommonHelper.GetOption("FastTagBackgroundColor"), CommonHelper.GetOption("FastTagLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastAccessLegendIcon{{width:100%;padding:15px;background-color:{0};color:{1};font-size:{2};line-height:{3};}}", CommonHelper.GetOption("FastAccessBackgroundColor"), CommonHelper.GetOption("FastAccessLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastLinkLegendIcon{{width:100%;padding:15px;background-color:{0};color:{1};font-size:{2};line-height:{3};}}", CommonHelper.GetOption("FastLinkBackgroundColor"), CommonHelper.GetOption("FastLinkLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastLoginLegendIcon{{width:100%;padding:15px;background-color:{0};color:{1};font-size:{2};line-height:{3};}}", CommonHelper.GetOption("FastLoginBackgroundColor"), CommonHelper.GetOption("FastLoginLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastInfoLegendIcon{{width:100%;padding:15px;background-color:{0};color:{1};font-size:{2};line-height:{3};}}", CommonHelper.GetOption("FastInfoBackgroundColor"), CommonHelper.GetOption("FastInfoLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        // The content box heading is styled only in this text-legend branch; the
                        // compact branch below does not define FastContentTitle.
                        strClientStyleSheetCode.AppendFormat("td.FastContentTitle{{width:100%;padding:15px;background-color:{0};color:{1};font-size:{2};line-height:{3};}}", CommonHelper.GetOption("FastContentBackgroundColor"), CommonHelper.GetOption("FastContentTitleFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                    }
                    else
                    {
                        // Compact legends use 5px padding and clear:left, so each legend starts
                        // below any floated content.
                        strClientStyleSheetCode.AppendFormat("td.PageMenuLegendIcon{{width:100%;padding:5px;padding-left:0px;background-color:{0};clear:left;}}", CommonHelper.GetOption("PageMenuBackgroundColor"));
                        strClientStyleSheetCode.AppendFormat("td.FastTagLegendIcon{{width:100%;padding:5px;background-color:{0};clear:left;}}", CommonHelper.GetOption("FastTagBackgroundColor"));
                        strClientStyleSheetCode.AppendFormat("td.FastAccessLegendIcon{{width:100%;padding:5px;background-color:{0};clear:left;}}", CommonHelper.GetOption("FastAccessBackgroundColor"));
                        strClientStyleSheetCode.AppendFormat("td.FastLinkLegendIcon{{width:100%;padding:5px;background-color:{0};clear:left;}}", CommonHelper.GetOption("FastLinkBackgroundColor"));
                        strClientStyleSheetCode.AppendFormat("td.FastLoginLegendIcon{{width:100%;padding:5px;background-color:{0};clear:left;}}", CommonHelper.GetOption("FastLoginBackgroundColor"));
                        strClientStyleSheetCode.AppendFormat("td.FastInfoLegendIcon{{width:100%;padding:5px;background-color:{0};clear:left;}}", CommonHelper.GetOption("FastInfoBackgroundColor"));
                    }
                    // The page menu bar container is padded 10px on the left and 6px on the right.
                    strClientStyleSheetCode.AppendFormat("td.PageMenuBarContainer{{background-color:{0};padding-left:10px;padding-right:6px;}}", CommonHelper.GetOption("PageMenuBackgroundColor"));
                    // Each bar is a 3px strip in the box's border color, with that box's dot-line
                    // image tiled along its bottom.
                    strClientStyleSheetCode.AppendFormat("td.PageMenuBar{{width:100%;height:3px;background:{0} url({1}) repeat-x left bottom;}}", CommonHelper.GetOption("PageMenuBorderColor"), SystemElementPageMenuDotLineNaming());
                    strClientStyleSheetCode.AppendFormat("td.FastTagBar{{width:100%;height:3px;background:{0} url({1}) repeat-x left bottom;}}", CommonHelper.GetOption("FastTagBorderColor"), SystemElementFastTagDotLineNaming());
                    strClientStyleSheetCode.AppendFormat("td.FastAccessBar{{width:100%;height:3px;background:{0} url({1}) repeat-x left bottom;}}", CommonHelper.GetOption("FastAccessBorderColor"), SystemElementFastAccessDotLineNaming());
                    strClientStyleSheetCode.AppendFormat("td.FastLinkBar{{width:100%;height:3px;background:{0} url({1}) repeat-x left bottom;}}", CommonHelper.GetOption("FastLinkBorderColor"), SystemElementFastLinkDotLineNaming());
                    strClientStyleSheetCode.AppendFormat("td.FastLoginBar{{width:100%;height:3px;background:{0} url({1}) repeat-x left bottom;}}", CommonHelper.GetOption("FastLoginBorderColor"), SystemElementFastLoginDotLineNaming());
                    strClientStyleSheetCode.AppendFormat("td.FastInfoBar{{width:100%;height:3px;background:{0} url({1}) repeat-x left bottom;}}", CommonHelper.GetOption("FastInfoBorderColor"), SystemElementFastInfoDotLineNaming());
                    strClientStyleSheetCode.AppendFormat("td.FastContentBar{{width:100%;height:3px;background:{0} url({1}) repeat-x left bottom;}}", CommonHelper.GetOption("FastContentBorderColor"), SystemElementFastContentDotLineNaming());
                }
                else if (CommonHelper.GetOption("SideBarColumnStyle").Trim() == "3")
                {
                    // Style "3" writes the same widths and bordered cells as style "2". It differs
                    // in its legends and in writing no bar rules.
                    strClientStyleSheetCode.AppendFormat("table.PageMenuContainer{{width:{0};}}", CommonHelper.GetOption("PageMenuWidth"));
                    strClientStyleSheetCode.AppendFormat("td.PageMenuContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("PageMenuBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastTagContainer{{width:{0};}}", CommonHelper.GetOption("FastTagWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastTagContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastTagBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastAccessContainer{{width:{0};}}", CommonHelper.GetOption("FastAccessWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastAccessContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastAccessBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastLinkContainer{{width:{0};}}", CommonHelper.GetOption("FastLinkWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastLinkContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastLinkBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastLoginContainer{{width:{0};}}", CommonHelper.GetOption("FastLoginWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastLoginContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastLoginBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastInfoContainer{{width:{0};}}", CommonHelper.GetOption("FastInfoWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastInfoContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastInfoBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastContentContainer{{width:{0};}}", CommonHelper.GetOption("FastContentWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastContentContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastContentBorderColor"));
                    strClientStyleSheetCode.AppendFormat("table.FastSearchContainer{{width:{0};}}", CommonHelper.GetOption("FastSearchWidth"));
                    strClientStyleSheetCode.AppendFormat("td.FastSearchContainer{{padding:3px;background-color:{0};border:solid {1} {2};}}", CommonHelper.GetOption("SideBarBackgroundColor"), CommonHelper.GetOption("SideBarColumnBorderWidth"), CommonHelper.GetOption("FastSearchBorderColor"));

                    // Textured legends tile each box's legend texture across the whole cell from
                    // the top-left, over the box's background color.
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                    {
                        // Text legends in this style use 6px padding and carry the legend color
                        // and the side bar font size.
                        strClientStyleSheetCode.AppendFormat("td.PageMenuLegendIcon{{width:100%;padding:6px;background:{0} url({1}) repeat left top;color:{2};font-size:{3};line-height:{4};}}", CommonHelper.GetOption("PageMenuBackgroundColor"), SystemElementPageMenuLegendTextureNaming(), CommonHelper.GetOption("PageMenuLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastTagLegendIcon{{width:100%;padding:6px;background:{0} url({1}) repeat left top;color:{2};font-size:{3};line-height:{4};}}", CommonHelper.GetOption("FastTagBackgroundColor"), SystemElementFastTagLegendTextureNaming(), CommonHelper.GetOption("FastTagLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastAccessLegendIcon{{width:100%;padding:6px;background:{0} url({1}) repeat left top;color:{2};font-size:{3};line-height:{4};}}", CommonHelper.GetOption("FastAccessBackgroundColor"), SystemElementFastAccessLegendTextureNaming(), CommonHelper.GetOption("FastAccessLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastLinkLegendIcon{{width:100%;padding:6px;background:{0} url({1}) repeat left top;color:{2};font-size:{3};line-height:{4};}}", CommonHelper.GetOption("FastLinkBackgroundColor"), SystemElementFastLinkLegendTextureNaming(), CommonHelper.GetOption("FastLinkLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastLoginLegendIcon{{width:100%;padding:6px;background:{0} url({1}) repeat left top;color:{2};font-size:{3};line-height:{4};}}", CommonHelper.GetOption("FastLoginBackgroundColor"), SystemElementFastLoginLegendTextureNaming(), CommonHelper.GetOption("FastLoginLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastInfoLegendIcon{{width:100%;padding:6px;background:{0} url({1}) repeat left top;color:{2};font-size:{3};line-height:{4};}}", CommonHelper.GetOption("FastInfoBackgroundColor"), SystemElementFastInfoLegendTextureNaming(), CommonHelper.GetOption("FastInfoLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        // The content box heading here uses its own title texture and the
                        // FastContentTitleFontColor option.
                        strClientStyleSheetCode.AppendFormat("td.FastContentTitle{{width:100%;padding:6px;background:{0} url({1}) repeat left top;color:{2};font-size:{3};line-height:{4};}}", CommonHelper.GetOption("FastContentBackgroundColor"), SystemElementFastContentTitleTextureNaming(), CommonHelper.GetOption("FastContentTitleFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                    }
                    else
                    {
                        // Compact textured legends keep only 2px of padding.
                        strClientStyleSheetCode.AppendFormat("td.PageMenuLegendIcon{{width:100%;padding:2px;background:{0} url({1}) repeat left top;clear:left;}}", CommonHelper.GetOption("PageMenuBackgroundColor"), SystemElementPageMenuLegendTextureNaming());
                        strClientStyleSheetCode.AppendFormat("td.FastTagLegendIcon{{width:100%;padding:2px;background:{0} url({1}) repeat left top;clear:left;}}", CommonHelper.GetOption("FastTagBackgroundColor"), SystemElementFastTagLegendTextureNaming());
                        strClientStyleSheetCode.AppendFormat("td.FastAccessLegendIcon{{width:100%;padding:2px;background:{0} url({1}) repeat left top;clear:left;}}", CommonHelper.GetOption("FastAccessBackgroundColor"), SystemElementFastAccessLegendTextureNaming());
                        strClientStyleSheetCode.AppendFormat("td.FastLinkLegendIcon{{width:100%;padding:2px;background:{0} url({1}) repeat left top;clear:left;}}", CommonHelper.GetOption("FastLinkBackgroundColor"), SystemElementFastLinkLegendTextureNaming());
                        strClientStyleSheetCode.AppendFormat("td.FastLoginLegendIcon{{width:100%;padding:2px;background:{0} url({1}) repeat left top;clear:left;}}", CommonHelper.GetOption("FastLoginBackgroundColor"), SystemElementFastLoginLegendTextureNaming());
                        strClientStyleSheetCode.AppendFormat("td.FastInfoLegendIcon{{width:100%;padding:2px;background:{0} url({1}) repeat left top;clear:left;}}", CommonHelper.GetOption("FastInfoBackgroundColor"), SystemElementFastInfoLegendTextureNaming());
                    }
                }
                else
                {
                    // In the default style the boxes get widths only. Their frames come from the
                    // round-corner grid rules that follow.
                    strClientStyleSheetCode.AppendFormat("table.PageMenuContainer{{width:{0};}}", CommonHelper.GetOption("PageMenuWidth"));
                    strClientStyleSheetCode.AppendFormat("table.FastTagContainer{{width:{0};}}", CommonHelper.GetOption("FastTagWidth"));
                    strClientStyleSheetCode.AppendFormat("table.FastAccessContainer{{width:{0};}}", CommonHelper.GetOption("FastAccessWidth"));
                    strClientStyleSheetCode.AppendFormat("table.FastLinkContainer{{width:{0};}}", CommonHelper.GetOption("FastLinkWidth"));
                    strClientStyleSheetCode.AppendFormat("table.FastLoginContainer{{width:{0};}}", CommonHelper.GetOption("FastLoginWidth"));
                    strClientStyleSheetCode.AppendFormat("table.FastInfoContainer{{width:{0};}}", CommonHelper.GetOption("FastInfoWidth"));
                    strClientStyleSheetCode.AppendFormat("table.FastContentContainer{{width:{0};}}", CommonHelper.GetOption("FastContentWidth"));
                    strClientStyleSheetCode.AppendFormat("table.FastSearchContainer{{width:{0};}}", CommonHelper.GetOption("FastSearchWidth"));

                    // 框采用Round Sprite

                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.PageMenuPanel);
                    // Each round-corner frame is a 3x3 table. Td1, Td3, Td7 and Td9 are 3x3 corner
                    // cells drawn from a sprite. Td2 and Td8 are 2px plus a 1px border, so the
                    // edge rows are also 3px, and Td4 and Td6 are 2px plus 1px. The enum argument
                    // is written by its member name, so the selector becomes
                    // td.RcgPageMenuPanelTd1. The fifth argument, 1 to 4, picks the top-left,
                    // top-right, bottom-left and bottom-right corner in cell order.
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PageMenuPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.PageMenuPanel, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PageMenuPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.PageMenuPanel, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"));
                    // The content cell Td5 is filled with the border color, not a separate
                    // background, and uses the inactive font color. The whole panel therefore
                    // reads as one solid shape inside its rounded outline.
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.PageMenuPanel, GetOption("PageMenuBorderColor"), GetOption("PageMenuInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.PageMenuPanel, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PageMenuPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.PageMenuPanel, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PageMenuPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("PageMenuBorderColor"), GetOption("PageMenuBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // The tag panel frame repeats the page menu pattern with the FastTag colors.
                    // The side bar background is passed as the color outside the corners.
                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.FastTagPanel);
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastTagPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.FastTagPanel, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastTagPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.FastTagPanel, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"));
                    // As with the page menu, the tag panel content is filled with its border
                    // color.
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.FastTagPanel, GetOption("FastTagBorderColor"), GetOption("FastTagInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.FastTagPanel, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastTagPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.FastTagPanel, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastTagPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastTagBorderColor"), GetOption("FastTagBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // The login panel frame follows the same nine-cell pattern with the FastLogin
                    // colors.
                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.FastLoginPanel);
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLoginPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLoginPanel, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLoginPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLoginPanel, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.FastLoginPanel, GetOption("FastLoginBorderColor"), GetOption("FastLoginInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLoginPanel, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLoginPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLoginPanel, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLoginPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLoginBorderColor"), GetOption("FastLoginBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // The quick-access panel frame uses the FastAccess colors. All seven flags are
                    // 1 for every side bar corner.
                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.FastAccessPanel);
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastAccessPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.FastAccessPanel, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastAccessPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.FastAccessPanel, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.FastAccessPanel, GetOption("FastAccessBorderColor"), GetOption("FastAccessInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.FastAccessPanel, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastAccessPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.FastAccessPanel, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastAccessPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastAccessBorderColor"), GetOption("FastAccessBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // The link panel frame uses the FastLink colors.
                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.FastLinkPanel);
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLinkPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLinkPanel, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLinkPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLinkPanel, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.FastLinkPanel, GetOption("FastLinkBorderColor"), GetOption("FastLinkInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLinkPanel, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLinkPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.FastLinkPanel, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastLinkPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastLinkBorderColor"), GetOption("FastLinkBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // The info panel frame uses the FastInfo colors.
                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.FastInfoPanel);
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastInfoPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.FastInfoPanel, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastInfoPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.FastInfoPanel, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.FastInfoPanel, GetOption("FastInfoBorderColor"), GetOption("FastInfoInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.FastInfoPanel, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastInfoPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.FastInfoPanel, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastInfoPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastInfoBorderColor"), GetOption("FastInfoBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // The content panel frame uses the FastContent colors.
                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.FastContentPanel);
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastContentPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.FastContentPanel, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastContentPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.FastContentPanel, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.FastContentPanel, GetOption("FastContentBorderColor"), GetOption("FastContentInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.FastContentPanel, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastContentPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.FastContentPanel, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastContentPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastContentBorderColor"), GetOption("FastContentBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // The search panel frame, the last of the eight side bar frames, uses the
                    // FastSearch colors.
                    strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.FastSearchPanel);
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastSearchPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"), GetOption("SideBarBackgroundColor"), 1, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.FastSearchPanel, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastSearchPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"), GetOption("SideBarBackgroundColor"), 2, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.FastSearchPanel, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.FastSearchPanel, GetOption("FastSearchBorderColor"), GetOption("FastSearchInActiveFontColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.FastSearchPanel, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastSearchPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"), GetOption("SideBarBackgroundColor"), 3, 1, 1, 1, 1, 1, 1));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.FastSearchPanel, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"));
                    strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.FastSearchPanel, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("FastSearchBorderColor"), GetOption("FastSearchBorderColor"), GetOption("SideBarBackgroundColor"), 4, 1, 1, 1, 1, 1, 1));

                    // In the round-corner style the legends set no background of their own, so
                    // they show the frame's filled content cell behind them.
                    if (CommonHelper.GetOption("SideBarColumnLegendIconOption").Trim() == "2")
                    {
                        // Text legends here use 6px padding with each box's legend color and the
                        // side bar font size.
                        strClientStyleSheetCode.AppendFormat("td.PageMenuLegendIcon{{width:100%;padding:6px;color:{0};font-size:{1};line-height:{2};}}", CommonHelper.GetOption("PageMenuLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastTagLegendIcon{{width:100%;padding:6px;color:{0};font-size:{1};line-height:{2};}}", CommonHelper.GetOption("FastTagLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastAccessLegendIcon{{width:100%;padding:6px;color:{0};font-size:{1};line-height:{2};}}", CommonHelper.GetOption("FastAccessLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastLinkLegendIcon{{width:100%;padding:6px;color:{0};font-size:{1};line-height:{2};}}", CommonHelper.GetOption("FastLinkLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastLoginLegendIcon{{width:100%;padding:6px;color:{0};font-size:{1};line-height:{2};}}", CommonHelper.GetOption("FastLoginLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastInfoLegendIcon{{width:100%;padding:6px;color:{0};font-size:{1};line-height:{2};}}", CommonHelper.GetOption("FastInfoLegendIconColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                        strClientStyleSheetCode.AppendFormat("td.FastContentTitle{{width:100%;padding:6px;color:{0};font-size:{1};line-height:{2};}}", CommonHelper.GetOption("FastContentTitleFontColor"), CommonHelper.GetOption("SideBarFontSize"), CalculateLineHeightByFontSize(CommonHelper.GetOption("SideBarFontSize")));
                    }
                    else
                    {
                        // Compact legends in this style are 2px rows with clear:left and no
                        // colors.
                        strClientStyleSheetCode.AppendFormat("td.PageMenuLegendIcon{{width:100%;padding:2px;clear:left;}}");
                        strClientStyleSheetCode.AppendFormat("td.FastTagLegendIcon{{width:100%;padding:2px;clear:left;}}");
                        strClientStyleSheetCode.AppendFormat("td.FastAccessLegendIcon{{width:100%;padding:2px;clear:left;}}");
                        strClientStyleSheetCode.AppendFormat("td.FastLinkLegendIcon{{width:100%;padding:2px;clear:left;}}");
                        strClientStyleSheetCode.AppendFormat("td.FastLoginLegendIcon{{width:100%;padding:2px;clear:left;}}");
                        strClientStyleSheetCode.AppendFormat("td.FastInfoLegendIcon{{width:100%;padding:2px;clear:left;}}");
                    }
                }


                // 完整-NormalClientStyleSheet

                strClientStyleSheetCode.AppendFormat("table.TabContainer{{width:100%;clear:right;border-bottom:solid 3px {0};margin-bottom:1px;}}", GetOption("GridHighlightBackgroundColor"));

                // A table with width:1px shrinks to its content, because table width cannot go
                // below what the cells need. Floating each tab left with a 2px gap lines the tabs
                // up in a row.
                strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:1px;height:1px;border-width:0px;cursor:pointer;float:left;margin-right:2px;}}", PortalRoundCornerGridEnum.Tab);
                // Tab corners pass 0 as the last flag, unlike the side bar frames. The outside
                // color is the first part of ContentBackgroundColor, so the corners blend into the
                // work area.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 1, 1, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 1, 1, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                // Tab labels sit in 9px by 18px padding with a 16px line height, so the content
                // cell is 34px high, and nowrap keeps each label on one line.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:16px;text-align:center;vertical-align:middle;background-color:{1};color:{2};padding:9px 18px 9px 18px;white-space:nowrap;}}", PortalRoundCornerGridEnum.Tab, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                // The bottom tab corners pass 0 as the second flag where the top corners pass 1.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 0, 1, 1, 1, 1, 0));
                // The tab's bottom edge is a 3px strip with a 0px border, so no line is drawn
                // under the tab. Its height still matches the 3px corners.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:3px;background-color:{1};border-bottom:solid 0px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 0, 1, 1, 1, 1, 0));

                // The Hover set duplicates all nine cells under names such as Td1Hover, using the
                // grid highlight colors and the same flags. Swapping every cell's class switches a
                // tab's colors without changing its size.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1Hover{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 1, 1, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2Hover{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3Hover{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 1, 1, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4Hover{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"));
                // The hover label keeps the same 16px line height and padding, so a tab does not
                // change size on hover.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5Hover{{width:100%;height:100%;line-height:16px;text-align:center;vertical-align:middle;background-color:{1};color:{2};padding:9px 18px 9px 18px;white-space:nowrap;}}", PortalRoundCornerGridEnum.Tab, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6Hover{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7Hover{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 0, 1, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8Hover{{width:100%;height:3px;background-color:{1};border-bottom:solid 0px {2};}}", PortalRoundCornerGridEnum.Tab, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9Hover{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Tab, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 0, 1, 1, 1, 1, 0));

                // The grid header frame passes 0 as the third flag in all four corners. Its bottom
                // corners also pass 0 as the second flag, while its bottom edge keeps a 1px
                // border.
                strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.GridHeader);
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeader, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.GridHeader, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeader, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.GridHeader, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                // Header content gets 5px padding and a 20px line height in the title colors.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:5px;}}", PortalRoundCornerGridEnum.GridHeader, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.GridHeader, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeader, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 0, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.GridHeader, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeader, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 0, 0, 1, 1, 1, 1));

                // The header cap uses the same corner flags as the header except that the last
                // flag is 0. Its bottom edge Td8 is 3px with no border line.
                strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.GridHeaderCap);
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeaderCap, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 1, 0, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.GridHeaderCap, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeaderCap, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 1, 0, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.GridHeaderCap, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                // The cap's content cell has zero padding and a zero line height, so the cap
                // collapses to its frame when it holds no content.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:0px;text-align:left;background-color:{1};color:{2};padding:0px;}}", PortalRoundCornerGridEnum.GridHeaderCap, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.GridHeaderCap, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeaderCap, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 0, 0, 1, 1, 1, 0));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:3px;background-color:{1};border-bottom:solid 0px {2};}}", PortalRoundCornerGridEnum.GridHeaderCap, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridHeaderCap, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 0, 0, 1, 1, 1, 0));

                // The footer frame mirrors the cap: its top edge Td2 is 3px with no border line,
                // and its top corners pass 0 as the second flag.
                strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.GridFooter);
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridFooter, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 0, 0, 1, 1, 0, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:3px;background-color:{1};border-top:solid 0px {2};}}", PortalRoundCornerGridEnum.GridFooter, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridFooter, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 0, 0, 1, 1, 0, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.GridFooter, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                // Footer content gets 10px of padding, twice that of the header, grid and paging
                // frames.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:10px;}}", PortalRoundCornerGridEnum.GridFooter, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.GridFooter, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridFooter, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 1, 0, 1, 1, 0, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.GridFooter, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.GridFooter, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 1, 0, 1, 1, 0, 1));

                // The plain grid frame uses the normal grid colors with the same corner flags as
                // the paging frame below.
                strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.Grid);
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Grid, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.Grid, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Grid, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.Grid, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"));
                // Grid content uses the normal grid background and text colors with 5px padding.
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:5px;}}", PortalRoundCornerGridEnum.Grid, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.Grid, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Grid, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.Grid, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Grid, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridNormalBackgroundColor"), GetOption("GridNormalBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 1, 0, 1, 1, 1, 1));

                // The upper paging frame has the plain grid's corner flags but the title colors.
                strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.PagingSa);
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PagingSa, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:2px;background-color:{1};border-top:solid 1px {2};}}", PortalRoundCornerGridEnum.PagingSa, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PagingSa, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.PagingSa, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:5px;}}", PortalRoundCornerGridEnum.PagingSa, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.PagingSa, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PagingSa, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 1, 0, 1, 1, 1, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.PagingSa, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.PagingSa, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 1, 0, 1, 1, 1, 1));

                // The lower paging frame has the footer's corner flags and borderless top edge. It
                // differs from the footer only in its 5px content padding.
                strClientStyleSheetCode.AppendFormat("table.Rcg{0}{{width:100%;height:1px;border-width:0px;}}", PortalRoundCornerGridEnum.Paging);
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td1{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Paging, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 1, 0, 0, 1, 1, 0, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td2{{width:100%;height:3px;background-color:{1};border-top:solid 0px {2};}}", PortalRoundCornerGridEnum.Paging, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td3{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Paging, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 2, 0, 0, 1, 1, 0, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td4{{width:2px;height:100%;background-color:{1};border-left:solid 1px {2};}}", PortalRoundCornerGridEnum.Paging, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td5{{width:100%;height:100%;line-height:20px;text-align:left;background-color:{1};color:{2};padding:5px;}}", PortalRoundCornerGridEnum.Paging, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td6{{width:2px;height:100%;background-color:{1};border-right:solid 1px {2};}}", PortalRoundCornerGridEnum.Paging, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td7{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Paging, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 3, 1, 0, 1, 1, 0, 1));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td8{{width:100%;height:2px;background-color:{1};border-bottom:solid 1px {2};}}", PortalRoundCornerGridEnum.Paging, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"));
                strClientStyleSheetCode.AppendFormat("td.Rcg{0}Td9{{width:3px;height:3px;background:{1};}}", PortalRoundCornerGridEnum.Paging, RoundCornerSpriteResolve(pClientImagesLogicalPath, GetOption("GridTitleBackgroundColor"), GetOption("GridTitleBorderColor"), GetOptionInstance(GetOption("ContentBackgroundColor"), 0), 4, 1, 0, 1, 1, 0, 1));

                // Div-based tabs are an alternative to the round-corner tabs. They are boxes
                // bordered on three sides, with no bottom border, floated left 2px apart in title
                // colors.
                strClientStyleSheetCode.AppendFormat("div.InActiveTab{{border:solid 1px {0};border-bottom:0px;background-color:{1};color:{2};margin-right:2px;text-align:center;float:left;white-space:nowrap;padding:5px 10px 5px 10px;}}", GetOption("GridTitleBorderColor"), GetOption("GridTitleBackgroundColor"), GetOption("GridTitleFontColor"));
                // The active div tab differs only in using the highlight border, background and
                // text colors.
                strClientStyleSheetCode.AppendFormat("div.ActiveTab{{border:solid 1px {0};border-bottom:0px;background-color:{1};color:{2};margin-right:2px;text-align:center;float:left;white-space:nowrap;padding:5px 10px 5px 10px;}}", GetOption("GridHighlightBorderColor"), GetOption("GridHighlightBackgroundColor"), GetOption("GridHighlightFontColor"));
                // Command tabs float to the right end of the tab row in the title text color.
                strClientStyleSheetCode.AppendFormat("div.CommandTab{{color:{0};float:right;}}", GetOption("GridTitleFontColor"));

                string strLayoutTemplate;
                // The template option is trimmed and lowercased before matching, so " 2 " selects
                // template 2.
                strLayoutTemplate = GetOption("LayoutTemplate").Trim().ToLower();
                // Templates "1" to "6" each supply their own CSS through RenderCss with the images
                // folder. It is appended after every rule above, so on equal specificity a
                // template rule overrides the general rule.
                if (strLayoutTemplate == "1")
                {
                    strClientStyleSheetCode.Append(LayoutTemplate1.RenderCss(pClientImagesLogicalPath));
                }
                else if (strLayoutTemplate == "2")
                {
                    strClientStyleSheetCode.Append(LayoutTemplate2.RenderCss(pClientImagesLogicalPath));
                }
                else if (strLayoutTemplate == "3")
                {
                    strClientStyleSheetCode.Append(LayoutTemplate3.RenderCss(pClientImagesLogicalPath));
                }
                else if (strLayoutTemplate == "4")
                {
                    strClientStyleSheetCode.Append(LayoutTemplate4.RenderCss(pClientImagesLogicalPath));
                }
                else if (strLayoutTemplate == "5")
                {
                    strClientStyleSheetCode.Append(LayoutTemplate5.RenderCss(pClientImagesLogicalPath));
                }
                else if (strLayoutTemplate == "6")
                {
                    strClientStyleSheetCode.Append(LayoutTemplate6.RenderCss(pClientImagesLogicalPath));
                }
                else
                {
                    // Any other template value, including empty or out of range, falls back to
                    // template 1's CSS.
                    strClientStyleSheetCode.Append(LayoutTemplate1.RenderCss(pClientImagesLogicalPath));
                }

                // Both files are written into the folder that pClientImagesLogicalPath maps to on
                // disk, the same folder the icon and image URLs above point into.
                string strCssFilePath, strCssFilePathAdmin;
                // Server.MapPath turns the logical path into a physical directory. PathTrim is
                // given a backslash before the file name, which starts with a backslash, is joined
                // on.
                strCssFilePath      = PathTrim(HttpContext.Current.Server.MapPath(pClientImagesLogicalPath), @"\") + @"\ClientStyleSheet.css";
                strCssFilePathAdmin = PathTrim(HttpContext.Current.Server.MapPath(pClientImagesLogicalPath), @"\") + @"\ClientStyleSheetAdmin.css";

                // false opens the file for overwrite, not append, so each run replaces the
                // previous sheet. Encoding.UTF8 writes a byte-order mark at the start of the file.
                StreamWriter swClientStyleSheet        = new System.IO.StreamWriter(strCssFilePath,      false, Encoding.UTF8);

                swClientStyleSheet.Write(strClientStyleSheetCode.ToString());
                // Close flushes the buffered text to disk and releases the file before the admin
                // sheet is opened.
                swClientStyleSheet.Close();

                // The admin sheet is written second. If writing the public sheet throws, the admin
                // file is left as it was.
                StreamWriter swClientStyleSheetAdmin   = new System.IO.StreamWriter(strCssFilePathAdmin, false, Encoding.UTF8);

                swClientStyleSheetAdmin.Write(strClientStyleSheetCodeAdmin.ToString());

                // Closing the admin writer flushes its rules, which completes the regeneration.
                swClientStyleSheetAdmin.Close();

            }
            catch (Exception pException)
            {
                // The caught exception is thrown again unchanged, so callers see the original
                // exception type and message.
                throw pException;
            }
        }
    }
}
