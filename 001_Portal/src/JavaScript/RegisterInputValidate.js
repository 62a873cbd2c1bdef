// Register form check before it posts: the starred fields are filled and both passwords agree.
function RegisterInputValidate()
{
	var aNames = ["textName", "textPassword", "textPasswordRetype", "textEmail", "textOrganization"];
	for (var i = 0; i < aNames.length; i++)
	{
		var oInput = document.getElementById(aNames[i]);
		if (oInput && oInput.value.replace(/^\s+|\s+$/g, "") == "")
		{
			alert("* " + aNames[i].substring(4));
			if (!oInput.onblur) oInput.focus();
			return false;
		}
	}
	if (document.getElementById("textPassword").value != document.getElementById("textPasswordRetype").value)
	{
		alert("Password / PasswordRetype");
		return false;
	}
	return true;
}
