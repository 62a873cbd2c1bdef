// Leaves only letters, digits, '-' and '_' in a page directory name, as it becomes part of the page's address.
function PageDirectoryNameClean(id) {
	var e = document.getElementById(id);
	if (e) e.value = e.value.replace(/[^A-Za-z0-9_\-]/g, '');
}
