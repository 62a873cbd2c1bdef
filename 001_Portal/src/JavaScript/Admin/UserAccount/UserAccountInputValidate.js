// Checks the account form before it is posted: the name, the password (unless kept) and the e-mail.
function UserAccountInputValidate()
{
	var lName = document.getElementById("textName");
	var lPassword = document.getElementById("textPassword");
	var lIgnorePassword = document.getElementById("checkIgnorePassword");
	var lEmail = document.getElementById("textEmail");
	if (!/^[^,]{1,50}$/.test(lName.value)) { alert("用户名不允许使用逗号，并且长度在 1-50 之间"); return false; }
	if ((lIgnorePassword == null || !lIgnorePassword.checked) && lPassword.value.length == 0) { alert("请输入密码"); lPassword.focus(); return false; }
	if (!/^[^@\s]+@[^@\s]+\.[^@\s]+$/.test(lEmail.value)) { alert("请输入正确的电子邮件地址"); lEmail.focus(); return false; }
	return true;
}
