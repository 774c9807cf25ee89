// 工作流表单的操作脚本：退回到所选步骤(slist 为步骤表格所在的元素)
function RecedeBack(pid, slist) {
    var ids = [], boxes = (slist || document.getElementById('slist')).getElementsByTagName('input');
    for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].id);
    if (ids.length == 0) { alert('请选择要退回到的步骤'); return; }
    var x = new XMLHttpRequest();
    x.open('POST', '../XMLService/CallFunc.aspx', false);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.send('funcname=taskopt_recedeback&fpid=' + pid + '&tpid=' + ids.join(','));
    if (x.responseText.indexOf('success:') != 0) { alert(x.responseText); return; }
    alert('已退回：' + x.responseText.substring(8));
    location.href = '../TaskList/Default.aspx';
}
