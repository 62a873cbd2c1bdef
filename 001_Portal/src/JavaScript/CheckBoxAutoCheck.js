// Ticks the check box that goes with an input as soon as the input is used.
function CheckBoxAutoCheck(check, input) {
	if (check && check.type == 'checkbox') check.checked = true;
}
