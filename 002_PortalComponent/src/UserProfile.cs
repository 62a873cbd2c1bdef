/*
 * Carries one user's account name, first and last name, telephone and email as public string
 * fields.
 */
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using PortalComponent.BL.DataAccess;
namespace PortalComponent
{
    /// <summary>
    /// A default-constructed value has all five fields null.
    /// </summary>
    public struct UserProfile
    {
        public UserProfile(string pName, string pFirstName, string pLastName, string pTel, string pEmail)
        {
            this.Name = pName;
            this.FirstName = pFirstName;
            this.LastName = pLastName;
            this.Tel = pTel;
            this.Email = pEmail;
        }

        public string Name;
        public string FirstName;
        public string LastName;
        public string Tel;
        public string Email;

    }
}
