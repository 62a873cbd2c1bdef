// Key filter of input boxes: with pNumberOnly only digits and editing keys pass.
function CharactorNumberInputValidate(pEvent, pNumberOnly)
{
	var k = pEvent.key || "";
	return !pNumberOnly || k.length != 1 || (k >= "0" && k <= "9");
}
