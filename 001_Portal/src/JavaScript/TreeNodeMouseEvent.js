// The tree nodes' drop-down edit panels use show_free_menu, keep_free_menu and hide_free_menu, which the page
// frame loads for every editor from FreeMenuJavaScript.js (the tree pages are editors' pages).
