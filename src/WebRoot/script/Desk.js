// 桌面布局(deskindex、UserDesk、RoleDeskSet 共用)：模块按 Area 放入左、中、右三栏，栏宽按栏式 ShowMode
// (0 三栏等宽，1 左宽两栏，2 右宽两栏，3 两栏等宽，4 一栏)；拖动模块的标题移到其他位置，
// Desk.xml 按当前位置生成 <Desk><M ... Area OrderID Flag/></Desk>
var Desk = {
    widths: { 0: [33, 33, 33], 1: [66, 0, 33], 2: [33, 0, 66], 3: [50, 0, 50], 4: [100, 0, 0] },
    // 把 modules 按 Area 属性分到 cols 三栏中
    place: function (modules, cols, mode) {
        var w = Desk.widths[mode] || Desk.widths[0];
        for (var c = 0; c < 3; c++) { cols[c].style.width = w[c] + '%'; cols[c].style.display = w[c] ? '' : 'none'; }
        for (var i = 0; i < modules.length; i++) {
            var a = parseInt(modules[i].getAttribute('Area'), 10) || 0;
            if (!w[a]) a = w[0] ? 0 : 2;
            cols[a].appendChild(modules[i]);
        }
    },
    // 模块可拖到各栏中；换位置后调用 changed()
    drag: function (cols, changed) {
        var moving = null;
        for (var c = 0; c < cols.length; c++) {
            cols[c].addEventListener('dragover', function (e) { e.preventDefault(); });
            cols[c].addEventListener('drop', function (e) {
                e.preventDefault();
                if (!moving) return;
                var target = e.target.closest('[ModuleID]');
                if (target && target !== moving && this.contains(target)) this.insertBefore(moving, target); else if (!target) this.appendChild(moving);
                moving = null;
                changed();
            });
            var ms = cols[c].querySelectorAll('[ModuleID]');
            for (var i = 0; i < ms.length; i++) {
                ms[i].setAttribute('draggable', 'true');
                ms[i].addEventListener('dragstart', function (e) { moving = this; e.dataTransfer.setData('text', 'm'); Desk.frames('none'); });
                ms[i].addEventListener('dragend', function () { Desk.frames(''); });
            }
        }
    },
    // 拖动时模块中的网页框架不接收鼠标，以便放到框架上方
    frames: function (v) { var f = document.getElementsByTagName('iframe'); for (var i = 0; i < f.length; i++) f[i].style.pointerEvents = v; },
    xml: function (cols, root) {
        var s = [root || '<Desk>'];
        for (var c = 0; c < cols.length; c++) {
            var ms = cols[c].querySelectorAll('[ModuleID]');
            for (var i = 0; i < ms.length; i++) {
                var m = ms[i], a = ['ModuleID', 'UserModuleID', 'RoleID', 'Flag'], t = '<M Area="' + c + '" OrderID="' + (i + 1) + '"';
                for (var k = 0; k < a.length; k++) if (m.getAttribute(a[k]) != null) t += ' ' + a[k] + '="' + m.getAttribute(a[k]) + '"';
                s.push(t + ' />');
            }
        }
        return s.join('') + '</Desk>';
    }
};
