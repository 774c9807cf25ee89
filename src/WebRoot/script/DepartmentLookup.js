// 部门模糊查找：在文本框中输入部门名称、简称或编号，从 WebRoot.SystemManager.system.DepartmentTree.List
// (页面须注册该类的 AjaxPro 代理)列出匹配的部门，点选后文本框为部门全称、隐藏框为部门编号。
// leafOnly 为 true 时按系统参数 10400508 只列末级部门。
function DepartmentLookup(textId, hiddenId, leafOnly) {
    var box = document.getElementById(textId), hid = document.getElementById(hiddenId);
    if (!box || !hid) return;
    var list = document.createElement('div');
    list.style.cssText = 'position:absolute;background:#fff;border:1px solid #99a;display:none;z-index:10;max-height:200px;overflow:auto';
    box.parentNode.insertBefore(list, box.nextSibling);
    box.setAttribute('autocomplete', 'off');
    box.oninput = function () {
        hid.value = '';
        var v = box.value.replace(/[|§]/g, '');
        if (!v) { list.style.display = 'none'; return; }
        var res = WebRoot.SystemManager.system.DepartmentTree.List(v + (leafOnly ? '|1' : ''));
        if (res.error) return;
        var doc = new DOMParser().parseFromString(res.value, 'text/xml');
        var items = doc.getElementsByTagName('Item');
        list.innerHTML = '';
        for (var i = 0; i < items.length; i++) {
            var a = document.createElement('a');
            a.href = 'javascript:void(0)';
            a.style.display = 'block';
            a.setAttribute('data-id', items[i].getElementsByTagName('value')[0].textContent);
            a.textContent = items[i].getElementsByTagName('text')[0].textContent.replace(/^\s+|\s+$/g, '');
            a.onclick = function () {
                hid.value = this.getAttribute('data-id');
                box.value = this.textContent;
                list.style.display = 'none';
                if (box.onpicked) box.onpicked(hid.value, box.value);
            };
            list.appendChild(a);
        }
        list.style.display = items.length ? 'block' : 'none';
    };
}
