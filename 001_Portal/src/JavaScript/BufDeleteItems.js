// Keeps the names of the rows ticked for deletion in the hidden field hiddenDeleteItems, comma separated.
function BufDeleteItems(check, name) {
	var h = document.getElementById('hiddenDeleteItems');
	if (!h) return;
	var items = h.value.length ? h.value.split(',') : [], i = items.indexOf(name);
	if (check.checked && i < 0) items.push(name);
	if (!check.checked && i >= 0) items.splice(i, 1);
	h.value = items.join(',');
}
