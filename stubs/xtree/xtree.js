// Stand-in for the WebFX tree scripts (xtree.js + xloadtree.js) in the form the pages' generated
// script uses them; the build copies it to /script/xtree.js.
//   new WebFXTree(text[, action, behavior, icon, openIcon])           the root; document.write(tree)
//   new WebFXTreeItem(text, action[, parent, icon, openIcon])          the original signature, or the
//   new WebFXTreeItem(text, value, code, userId, remark[, action])     project's: item.value, .code, .userId, .remark
//   new WebFXLoadTreeItem(text, src, action[, parent, icon, openIcon]) children loaded on first expand
//   new WebFXLoadTreeItem(id, text, src, action, parent, icon, openIcon[, ...])  (with a leading id)
//   node.add(child), node.expand(), node.collapse(), node.toggle(), tree.setBehavior(name)
// src answers <tree><tree id="" text="" src="" action="" icon="" openIcon="" title=""/>...</tree>; a child
// whose src is empty or "null" is a leaf; title is the item's tooltip. Icons are not drawn. With
// webFXTreeConfig.checkbox = true each item gets <input type="checkbox" class="webfx-check" value="<item.value>">.
var webFXTreeConfig = { checkbox: false, loadingText: '加载中...', loadErrorText: '加载失败' };

var webFXTreeHandler = {
    idCounter: 0,
    all: {},
    selected: null,
    behavior: 'classic',
    getId: function () { return 'webfx-tree-object-' + (this.idCounter++); },
    toggle: function (id) { var n = this.all[id]; if (n) n.toggle(); },
    select: function (id) { var n = this.all[id]; if (n) n.select(); }
};

function webFXIsAction(s) {
    return typeof s == 'string' && /^(javascript:|[a-z]+:\/\/|\/|\.\.?\/|#)|\.aspx?(\?|$)|\.html?(\?|$)/i.test(s);
}

function WebFXTreeAbstractNode(text, action) {
    this.id = webFXTreeHandler.getId();
    this.text = text == null ? '' : String(text);
    this.action = action || '';
    this.childNodes = [];
    this.parentNode = null;
    this.open = false;
    webFXTreeHandler.all[this.id] = this;
}

WebFXTreeAbstractNode.prototype.add = function (node) {
    node.parentNode = this;
    this.childNodes.push(node);
    var cont = document.getElementById(this.id + '-cont');
    if (cont) {
        cont.insertAdjacentHTML('beforeend', node.toString());
        this.updateToggle();
    }
    return node;
};

WebFXTreeAbstractNode.prototype.hasChildren = function () {
    return this.childNodes.length > 0;
};

WebFXTreeAbstractNode.prototype.updateToggle = function () {
    var t = document.getElementById(this.id + '-toggle');
    if (t) t.innerHTML = this.hasChildren() ? (this.open ? '&minus;' : '+') : '&middot;';
};

WebFXTreeAbstractNode.prototype.expand = function () {
    this.open = true;
    var cont = document.getElementById(this.id + '-cont');
    if (cont) cont.style.display = 'block';
    this.updateToggle();
};

WebFXTreeAbstractNode.prototype.collapse = function () {
    this.open = false;
    var cont = document.getElementById(this.id + '-cont');
    if (cont) cont.style.display = 'none';
    this.updateToggle();
};

WebFXTreeAbstractNode.prototype.toggle = function () {
    if (this.open) this.collapse(); else this.expand();
};

WebFXTreeAbstractNode.prototype.expandAll = function () {
    this.expand();
    for (var i = 0; i < this.childNodes.length; i++) this.childNodes[i].expandAll();
};

WebFXTreeAbstractNode.prototype.collapseAll = function () {
    for (var i = 0; i < this.childNodes.length; i++) this.childNodes[i].collapseAll();
    this.collapse();
};

WebFXTreeAbstractNode.prototype.select = function () {
    var old = webFXTreeHandler.selected;
    if (old) { var a = document.getElementById(old.id + '-anchor'); if (a) a.style.background = ''; }
    webFXTreeHandler.selected = this;
    var b = document.getElementById(this.id + '-anchor');
    if (b) b.style.background = '#cde';
};

WebFXTreeAbstractNode.prototype.getSelected = function () {
    return webFXTreeHandler.selected;
};

WebFXTreeAbstractNode.prototype.toString = function () {
    var h = [];
    h.push('<div class="webfx-tree-item" id="' + this.id + '" style="white-space:nowrap">');
    h.push('<span id="' + this.id + '-toggle" style="display:inline-block;width:14px;cursor:pointer;text-align:center"'
        + ' onclick="webFXTreeHandler.toggle(\'' + this.id + '\')">'
        + (this.hasChildren() ? (this.open ? '&minus;' : '+') : '&middot;') + '</span>');
    if (webFXTreeConfig.checkbox && this.value != null && this.value !== '')
        h.push('<input type="checkbox" class="webfx-check" value="' + String(this.value).replace(/"/g, '&quot;') + '" />');
    h.push('<a id="' + this.id + '-anchor" href="' + (this.action ? this.action.replace(/"/g, '&quot;') : 'javascript:void(0)') + '"'
        + (this.title ? ' title="' + this.title.replace(/&/g, '&amp;').replace(/"/g, '&quot;') + '"' : '')
        + ' onclick="webFXTreeHandler.select(\'' + this.id + '\')">' + this.text + '</a>');
    h.push('<div id="' + this.id + '-cont" style="padding-left:16px;display:' + (this.open ? 'block' : 'none') + '">');
    for (var i = 0; i < this.childNodes.length; i++) h.push(this.childNodes[i].toString());
    h.push('</div></div>');
    return h.join('');
};

function WebFXTree(text, action, behavior, icon, openIcon) {
    WebFXTreeAbstractNode.call(this, text, action);
    this.open = true;
    if (behavior) webFXTreeHandler.behavior = behavior;
}
WebFXTree.prototype = new WebFXTreeAbstractNode('');
WebFXTree.prototype.constructor = WebFXTree;
WebFXTree.prototype.setBehavior = function (name) { webFXTreeHandler.behavior = name; };
WebFXTree.prototype.getBehavior = function () { return webFXTreeHandler.behavior; };

function WebFXTreeItem(text, a2, a3, a4, a5, a6) {
    if (arguments.length >= 6 || (a2 != null && a2 !== '' && !webFXIsAction(a2))) {
        WebFXTreeAbstractNode.call(this, text, a6 || '');
        this.value = a2 == null ? '' : a2;
        this.code = a3;
        this.userId = a4;
        this.remark = a5;
    } else {
        WebFXTreeAbstractNode.call(this, text, a2 || '');
        if (a3 && typeof a3 == 'object' && a3.add) a3.add(this);
    }
}
WebFXTreeItem.prototype = new WebFXTreeAbstractNode('');
WebFXTreeItem.prototype.constructor = WebFXTreeItem;

function WebFXLoadTreeItem(a1, a2, a3, a4, a5, a6, a7) {
    var withId = arguments.length >= 7;
    var text = withId ? a2 : a1, src = withId ? a3 : a2, action = withId ? a4 : a3, parent = withId ? a5 : a4;
    WebFXTreeAbstractNode.call(this, text, action);
    if (withId) this.value = a1;
    this.src = src;
    this.loaded = false;
    this.loading = false;
    if (parent && typeof parent == 'object' && parent.add) parent.add(this);
}
WebFXLoadTreeItem.prototype = new WebFXTreeAbstractNode('');
WebFXLoadTreeItem.prototype.constructor = WebFXLoadTreeItem;

WebFXLoadTreeItem.prototype.hasChildren = function () {
    return !this.loaded || this.childNodes.length > 0;
};

WebFXLoadTreeItem.prototype.expand = function () {
    WebFXTreeAbstractNode.prototype.expand.call(this);
    if (!this.loaded && !this.loading) this.load();
};

WebFXLoadTreeItem.prototype.reload = function () {
    this.childNodes = [];
    var cont = document.getElementById(this.id + '-cont');
    if (cont) cont.innerHTML = '';
    this.loaded = false;
    this.load();
};

WebFXLoadTreeItem.prototype.load = function () {
    var self = this, cont = document.getElementById(this.id + '-cont');
    this.loading = true;
    if (cont) cont.innerHTML = '<div class="webfx-tree-loading">' + webFXTreeConfig.loadingText + '</div>';
    var x = new XMLHttpRequest();
    x.open('GET', this.src, true);
    x.onreadystatechange = function () {
        if (x.readyState != 4) return;
        self.loading = false;
        self.loaded = true;
        if (cont) cont.innerHTML = '';
        var doc = x.status == 200 ? new DOMParser().parseFromString(x.responseText.replace(/^\uFEFF/, '').replace(/^\s+/, ''), 'text/xml') : null;
        if (!doc || !doc.documentElement || doc.getElementsByTagName('parsererror').length > 0) {
            if (cont) cont.innerHTML = '<div class="webfx-tree-error">' + webFXTreeConfig.loadErrorText + '</div>';
            return;
        }
        for (var c = doc.documentElement.firstChild; c; c = c.nextSibling) {
            if (c.nodeType != 1 || c.nodeName != 'tree') continue;
            var src = c.getAttribute('src'), node;
            var text = (c.getAttribute('text') || '').replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
            if (src && src != 'null') node = new WebFXLoadTreeItem(text, src, c.getAttribute('action'));
            else node = new WebFXTreeItem(text, c.getAttribute('action') || '');
            node.value = c.getAttribute('id');
            node.title = c.getAttribute('title') || '';
            self.add(node);
        }
        self.updateToggle();
    };
    x.send(null);
};
