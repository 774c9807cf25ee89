// 列表：调用页面的 Grid(PageSize, CurrentPage, Condition) 方法，把返回的
// <TABLE><Count/><PageSize/><CurrentPage/><Item>..</Item></TABLE> 画成表格并分页(各列按位置对应表头)
// 单元格：CDATA 里是页面拼好的 HTML，照原样放入；其余是文本，转义后放入
function GridCell(c) {
    var t = c.textContent.replace(/^\n|\n$/g, '');
    for (var n = c.firstChild; n; n = n.nextSibling) if (n.nodeType == 4) return t;
    return t.replace(/&/g, '&amp;').replace(/</g, '&lt;');
}
function Grid(id, method, heads, pageSize) {
    this.id = id; this.method = method; this.heads = heads; this.pageSize = pageSize || 20;
    this.page = 1; this.condition = '';
}
Grid.prototype.load = function (condition, page) {
    if (condition != null) this.condition = condition;
    if (page) this.page = page;
    var res = this.method(this.pageSize, this.page, this.condition);
    var box = document.getElementById(this.id);
    if (res.error) { box.innerHTML = '<div class="error">' + res.error.Message + '</div>'; return; }
    var doc = new DOMParser().parseFromString(unescape(res.value), 'text/xml');
    var count = parseInt(doc.getElementsByTagName('Count')[0].textContent, 10);
    var items = doc.getElementsByTagName('Item');
    var html = ['<table class="grid" border="1" cellspacing="0" cellpadding="3"><tr>'];
    for (var h = 0; h < this.heads.length; h++) html.push('<th>' + this.heads[h] + '</th>');
    html.push('</tr>');
    for (var i = 0; i < items.length; i++) {
        html.push('<tr>');
        for (var c = items[i].firstChild; c; c = c.nextSibling)
            if (c.nodeType == 1) html.push('<td>' + GridCell(c) + '</td>');
        html.push('</tr>');
    }
    var pages = Math.max(1, Math.ceil(count / this.pageSize)), self = this;
    html.push('</table><div class="pager">共 ' + count + ' 条，第 ' + this.page + '/' + pages + ' 页 ');
    html.push('<a href="#" data-p="' + Math.max(1, this.page - 1) + '">上一页</a> <a href="#" data-p="' + Math.min(pages, this.page + 1) + '">下一页</a></div>');
    box.innerHTML = html.join('');
    var links = box.querySelectorAll('.pager a');
    for (var k = 0; k < links.length; k++)
        links[k].onclick = function () { self.load(null, parseInt(this.getAttribute('data-p'), 10)); return false; };
};
