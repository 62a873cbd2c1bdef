/*
 * Builds an HTML arithmetic challenge and later checks the posted reply against it. Render picks
 * two numbers and an operator, stores the expression text (such as "3 x 5") in the session under
 * CaptchaCorrectAnswer, and emits the input fields. Validate runs on a later post in the same
 * session: it re-parses that stored text, computes the result and compares it with the
 * textCaptchaAnswer field. A filled textFishHook field or a missing session value fails the check.
 * Both methods swallow exceptions, returning an empty string or false.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Xml.Serialization;
using PortalComponent;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;
using PortalComponent.BL.PortalFuscator;
namespace PortalComponent.UI
{
    public class Captcha
    {
        public static string Render(bool pValid,string pInvalidMessageClass,string pValidMessageClass)
        {
            string vStrResult = "";
            try
            {
                // Next's upper bound is exclusive, so each operand is 1 to 8 and the operator code
                // is 1 to 3, which the switch cases cover.
                Random vRd = new Random();
                int vN1 = vRd.Next(1,9);
                int vN2 = vRd.Next(1,9);
                int vOper = vRd.Next(1,4);
                string vOperDescription = "";
                switch(vOper)
                {
                    case 1:
                        vOperDescription = "+";
                        break;
                    case 2:
                        vOperDescription = "-";
                        break;
                     case 3:
                        vOperDescription = "x";
                        break;
              }
              string vCorrectAnswer = string.Format("{0} {1} {2}",vN1,vOperDescription,vN2);
              // Only the expression text is stored, not its result, and each Render overwrites the
              // previous challenge in this session.
              HttpContext.Current.Session["CaptchaCorrectAnswer"] = vCorrectAnswer;
    
              string vStrFinalMessageClass = "";
              string vStrInvalidRenderMarker = "";
              // When the prior post failed, the invalid class is used and a named anchor
              // CaptchaInvalid is appended after the message.
              if(!pValid)
              {
                vStrFinalMessageClass = pInvalidMessageClass;
                vStrInvalidRenderMarker = "<a name='CaptchaInvalid' id='CaptchaInvalid'></a>";
              }
              else
              {
                vStrFinalMessageClass = pValidMessageClass;
              }
    
                StringBuilder vStrBuilder = new StringBuilder(""); 
                vStrBuilder.AppendFormat("<input type='hidden' name='hiddenCaptcha' id='hiddenCaptcha' value='{0}' />",PortalFuscator.Fuscate(vCorrectAnswer));
                vStrBuilder.Append("<input type='text' style='width:50px;' name='textCaptchaAnswer' id='textCaptchaAnswer' />&nbsp;");
                vStrBuilder.AppendFormat("<span style='font-weight:bold;margin-left:10px;margin-right:15px;'>{0} = ?</span>&nbsp;<span class='{1}'>{2}</span>{3}&nbsp;&nbsp;",vCorrectAnswer,vStrFinalMessageClass,CommonHelper.GetResourceString("Captcha_CS_Render_Message","请将左边的算术题的结果填写到左边的输入框"),vStrInvalidRenderMarker);
              // Validate rejects any post where this field is non-empty.
              vStrBuilder.Append("<input type='text' class='FishHook' name='textFishHook' id='textFishHook' />");
                vStrResult =  vStrBuilder.ToString(); 
            }
            catch
            {
                // On any failure the caller gets an empty string, so no challenge markup is
                // emitted.
                vStrResult = "";
            }
            return vStrResult;
        }
        public static bool Validate()
        {
            bool vResult = true;
            try
            {
                HttpRequest vR = HttpContext.Current.Request;
                string vCurrentAnswer = "";
                string vOriginalAnswer = "";
                string vFishHook = "";

                vCurrentAnswer = CommonHelper.ReplaceNullString(vR.Form["textCaptchaAnswer"]);
                vOriginalAnswer = CommonHelper.ReplaceNullString(HttpContext.Current.Session["CaptchaCorrectAnswer"] as string);
                vFishHook = CommonHelper.ReplaceNullString(vR.Form["textFishHook"]);
                int vResultN = 0;
                // These three matches take the first number, the second number and the operator
                // from the stored text. For "7 - 2" they yield 7, 2 and "-".
                int vN1 = CommonHelper.ReplaceNullInt(Regex.Match(vOriginalAnswer, @"\d+(?=\s*[+-x]\s*\d+\s*)", RegexOptions.IgnoreCase).Value.Trim());
                int vN2 = CommonHelper.ReplaceNullInt(Regex.Match(vOriginalAnswer, @"(?<=\s*\d+\s*[+-x]\s*)\d+", RegexOptions.IgnoreCase).Value.Trim());
                string vOper = Regex.Match(vOriginalAnswer, @"(?<=\s*\d+\s*)[+-x](?=\s*\d+\s*)", RegexOptions.IgnoreCase).Value.Trim().ToLower();
                // Any operator other than "-" or "x" falls through to addition. A subtraction can
                // go negative: "2 - 8" gives -6, which must be typed as -6.
                switch(vOper)
                {
                    case "-":
                        vResultN = vN1 - vN2;
                        break;
                    case "x":
                        vResultN = vN1 * vN2;
                        break;
                    default:
                        vResultN = vN1 + vN2;
                        break;
                }
                // An empty stored answer means no challenge is held in this session, so the post
                // fails before any comparison.
                if(vFishHook.Trim().Length > 0 || vOriginalAnswer.Trim().Length == 0)
                {
                    vResult = false;
                }
                else if(vResultN.ToString().Trim().ToLower() != vCurrentAnswer.Trim().ToLower())
                {
                    // The comparison is textual after trimming, so a reply of "05" for a result of
                    // 5 fails.
                    vResult = false;
                }
                else
                {
                    vResult = true;
                }
            }
            catch
            {
                // Any exception, such as a missing current HTTP context, counts as a failed check.
                vResult = false;
            }
            return vResult;
        }
    }
}
