// Key filter of input boxes: with pNumberOnly only digits and editing keys pass.
function CharactorNumberInputValidate(pEvent, pNumberOnly)
{
	var k = pEvent.key || "";
	return !pNumberOnly || k.length != 1 || (k >= "0" && k <= "9");
}

// Check of an input when it loses the focus: its value must match pExpression, else pMessage.
function RegularExpressionInputValidate(pInput, pExpression, pMessage)
{
	pExpression.lastIndex = 0;
	if (pExpression.test(pInput.value)) return true;
	alert(pMessage);
	return false;
}

// A form that acts on the item chosen among the radio buttons pName posts only when one is chosen.
function RadioValidate(pName)
{
	var aRadios = document.getElementsByName(pName);
	for (var i = 0; i < aRadios.length; i++) if (aRadios[i].checked) return true;
	alert("请选择一项");
	return false;
}

// The two lists of a multiple select box: the chosen (or, with pAll, every) option moves from pFrom to pTo.
function MultipleSelectBoxSwap(pFrom, pTo, pAll)
{
	var oFrom = document.getElementById(pFrom), oTo = document.getElementById(pTo);
	for (var i = 0; i < oFrom.options.length; i++)
		if (pAll || oFrom.options[i].selected) { oTo.appendChild(oFrom.options[i]); i--; }
}

// Selects every option of the list pId, so that all of them post.
function MultipleSelectBoxSelectAll(pId)
{
	var oSelect = document.getElementById(pId);
	for (var i = 0; i < oSelect.options.length; i++) oSelect.options[i].selected = true;
}
