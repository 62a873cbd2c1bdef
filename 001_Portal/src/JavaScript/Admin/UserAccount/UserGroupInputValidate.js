// Checks the group form before it is posted: the group name.
function UserGroupInputValidate()
{
	var lGroupName = document.getElementById("textGroupName");
	if (!/^[^,]{1,50}$/.test(lGroupName.value)) { alert("用户组不允许使用逗号，并且长度在 1-50 之间"); return false; }
	return true;
}
