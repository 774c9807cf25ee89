// 员工档案各页的客户端函数：行记录的增加/删除(表 LessonTable*，复选框 check_type*)、附件上传、证书名称联动、
// 日期框(WdatePicker 的替身：只保留输入框)与数字输入检查
var rowindex1 = 0, rowindex2 = 0, rowindex3 = 0, rowindex4 = 0, rowindex5 = 0;
var userId = (location.search.match(/userid=(\d+)/i) || [])[1];

// 基本信息页签写回员工表的字段
var BasicFields = 'certificateName,RecordCode,userName,postTitle,birthday,sex,departmentId,post,postType,probationPost,business,teachDutyClass,workType,userType,isDifficulty,residenceType,bankType,bankCode,publicCatsh,salaryAccountSet,salaryLevel,fixSalaryDate,workDate,beginWorkDate,BusinessDate,Children,BackupDate,workCompany,OrderID,fixedPers,IsContract,assuranceInfo,remark,homePhone';

// 员工表字段的保存串(_do.aspx?type=1、2、13)："字段='值',..." 与 "字段=值|..."，取自文档 d；页上没有或禁用的字段不写，
// 复选框列表为选中项的值(单项时为 1/0)，其他为输入值
function userFields(d, fields) {
    var combine = [], other = [];
    for (var i = 0; i < fields.length; i++) {
        var el = d.getElementById(fields[i]), v;
        if (!el || el.disabled) continue;
        if (el.tagName == 'TABLE' || el.tagName == 'SPAN') {
            var boxes = el.getElementsByTagName('input'), c = [];
            for (var k = 0; k < boxes.length; k++) if (boxes[k].checked) c.push(boxes[k].value);
            v = boxes.length == 1 ? (c.length ? '1' : '0') : c.join(',');
        } else v = el.value.replace(/^\s+|\s+$/g, '');
        combine.push(fields[i] + '=' + (v === '' ? 'Null' : "'" + v.replace(/'/g, "''") + "'"));
        other.push(fields[i] + '=' + v);
    }
    return [combine.join(','), other.join('|')];
}

// 保存串经本页的 doForm 交 _do.aspx?type=，结果在 doFrame 中(保存后调用本页的 doLoad)
function postUserInfo(type, uid, combineStr, otherInfo) {
    var form = document.getElementById('doForm');
    form.action = '_do.aspx?type=' + type + '&userId=' + uid;
    form.combineStr.value = combineStr;
    form.otherInfo.value = otherInfo;
    form.submit();
}

function WdatePicker() { }
function check_number2() { var c = window.event ? window.event.keyCode : 0; return c == 0 || c == 46 || (c >= 48 && c <= 57); }
function isdel() { return confirm('确定删除选中的记录？'); }
function OpenWindow(url) { window.open(url, 'userPic', 'width=520,height=420'); return false; }

// 选中的行从表中移去(保存时只写表中剩下的行)
function deleteRow(name, table) {
    var boxes = document.getElementsByName(name);
    for (var i = boxes.length - 1; i >= 0; i--)
        if (boxes[i].checked) { var tr = boxes[i].parentNode.parentNode; tr.parentNode.removeChild(tr); }
}

function esc(v) { return String(v).replace(/&/g, '&amp;').replace(/'/g, '&#39;').replace(/</g, '&lt;'); }
function txt(t, i, f, cls) { return "<td><input type='input' name='type" + t + "_" + i + "_" + f + "' id='type" + t + "_" + i + "_" + f + "' style='width:98%'" + (cls ? " onfocus=\"WdatePicker({dateFmt:'yyyy-MM-dd'});\" class='DTB Wdate'" : "") + "></td>"; }
function sel(t, i, f, arr, extra) {
    var s = "<select name='type" + t + "_" + i + "_" + f + "' id='type" + t + "_" + i + "_" + f + "' style='width:98%' " + (extra || '') + "><option value='0'>---请选择---</option>";
    for (var k = 0; arr && k < arr.length; k++) { var p = arr[k].lastIndexOf('-'); s += "<option value='" + esc(arr[k].substring(p + 1)) + "'>" + esc(arr[k].substring(0, p)) + "</option>"; }
    return "<td>" + s + "</select></td>";
}
function newRow(table, t, i, cells) {
    var tr = table.insertRow(-1);
    tr.innerHTML = "<td><input type='checkbox' name='check_type" + t + "' value='" + i + "'></td>" + cells;
    return tr;
}

function addRow1(table) {
    var i = rowindex1++;
    newRow(table, 1, i, txt(1, i, 'graduateDate') + txt(1, i, 'graduateSchool') + txt(1, i, 'graduateMajor')
        + sel(1, i, 'changeLevel', window.tmpArray) + sel(1, i, 'degree', window.tmpArray1)
        + "<td><input type='hidden' id='type1_" + i + "_FileID'><input type='hidden' id='type1_" + i + "_FileName'><span id='type1_" + i + "_file'>"
        + "<a href='javascript:void(0);' onclick='upload(\"edu\",document.getElementById(\"type1_" + i + "_file\"),\"type1_" + i + "_FileID\",\"type1_" + i + "_FileName\")'>上传附件</a></span></td>"
        + txt(1, i, 'foreignLang'));
}
function addRow2(table) {
    var i = rowindex2++;
    newRow(table, 2, i, txt(2, i, 'workDate') + txt(2, i, 'dept') + txt(2, i, 'job') + txt(2, i, 'remark') + txt(2, i, 'fireReason'));
}
function addRow3(table) {
    var i = rowindex3++;
    newRow(table, 3, i, txt(3, i, 'trainDate') + txt(3, i, 'trainName') + txt(3, i, 'trainDep') + txt(3, i, 'certificate') + txt(3, i, 'remark')
        + txt(3, i, 'reimburseAmount') + txt(3, i, 'reimbursePeople') + txt(3, i, 'reimburseDate', 1) + txt(3, i, 'reimburseRemark'));
}
function addRow4(table) {
    var i = rowindex4++, ns = WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateEdit;
    var f1 = unescape(ns.uploadFile().value), f2 = unescape(ns.uploadFile().value);
    newRow(table, 4, i, sel(4, i, 'certificateType', window.tmpArray4, "onchange='ChangeComboList(this)'")
        + "<td><select name='type4_" + i + "_certificateName' id='type4_" + i + "_certificateName' style='width:98%' disabled><option value='0'>---请选择---</option></select></td>"
        + sel(4, i, 'certificateLevel', window.tmpArrayTL) + txt(4, i, 'certificateNo') + txt(4, i, 'transferDate', 1)
        + "<td>从<input type='input' id='type4_" + i + "_validDateStart' style='width:85%'><br/>至<input type='input' id='type4_" + i + "_validDate' style='width:85%'></td>"
        + "<td><input type='hidden' id='type4_" + i + "_FileID' value='" + f1 + "'><span id='BtnUpLoad_" + i + "'></span></td>"
        + "<td><input type='hidden' id='type4_" + i + "_FileIDByContract' value='" + f2 + "'><span id='BtnUpLoadCtr_" + i + "'></span></td>"
        + txt(4, i, 'byDep') + txt(4, i, 'remark') + txt(4, i, 'reimburseAmount') + txt(4, i, 'TrainingRule') + txt(4, i, 'deductionAmount')
        + "<td>从<input type='input' id='type4_" + i + "_serviceTimeStart' style='width:85%'><br/>至<input type='input' id='type4_" + i + "_serviceTimeEnd' style='width:85%'></td>");
    new ns_swfupload({ ID: 'BtnUpLoad_' + i, Path: '\\upload\\user\\', FileID: f1, Encrypt: false });
    new ns_swfupload({ ID: 'BtnUpLoadCtr_' + i, Path: '\\upload\\user\\', FileID: f2, Encrypt: false });
}
function addRow5(table) {
    var i = rowindex5++;
    newRow(table, 5, i, txt(5, i, 'memberName') + txt(5, i, 'relation') + txt(5, i, 'age') + txt(5, i, 'workDep') + txt(5, i, 'phone') + txt(5, i, 'mobile'));
}

// 证书类型改变时重新取得该类型下的证书名称
function ChangeComboList(s) {
    var target = document.getElementById(s.id.replace('_certificateType', '_certificateName'));
    target.options.length = 1;
    target.disabled = s.value == '0';
    if (s.value == '0') return;
    var r = WebRoot.OfficeManagement.HumanResource.HumanInfo.UserCertificateEdit.GetComboList(s.value, '0');
    var items = eval(unescape(r.value)).Item;
    for (var k = 0; k < items.length; k++) target.options.add(new Option(items[k].TypeName, items[k].TypeCode));
}

// 把文件框中的文件上传到附件组 fileId，存于 path(相对网站根目录)，encrypt 为 false 时不加密存放(图片可直接显示)
function hrUpload(input, fileId, path, encrypt, done) {
    var data = new FormData(), xhr = new XMLHttpRequest();
    for (var i = 0; i < input.files.length; i++) data.append('file' + i, input.files[i]);
    xhr.open('POST', '../../../SystemManager/system/UploadFile.aspx?FileID=' + fileId + '&Path=' + encodeURIComponent(path || '') + '&Encrypt=' + (encrypt === false ? 0 : 1));
    xhr.onload = function () { if (xhr.status == 200) done(xhr.responseText); else alert('上传失败！'); };
    xhr.send(data);
}

// 附件组上传：在 ID 所指的位置放一个文件框，选好文件即上传到附件组 FileID
function ns_swfupload(o) {
    var at = document.getElementById(o.ID);
    if (!at) return;
    var input = document.createElement('input');
    input.type = 'file';
    input.onchange = function () {
        var name = input.files.length ? input.files[0].name : '';
        hrUpload(input, o.FileID, o.Path, o.Encrypt, function () { at.insertAdjacentHTML('afterend', '<div class="File">' + esc(name) + '</div>'); });
    };
    at.appendChild(input);
}

// 上传单个附件(UploadFile.aspx 把 "记录号§加密记录号§文件名§地址" 放在 returnValue 中)，结果写入 idField、nameField
function upload(type, span, idField, nameField) {
    var box = document.createElement('div');
    box.style.cssText = 'position:fixed;left:20%;top:15%;width:60%;height:50%;background:#fff;border:2px solid #889;z-index:99';
    box.innerHTML = "<iframe style='width:100%;height:90%;border:0'></iframe><a href='javascript:void(0)'>关闭</a>";
    document.body.appendChild(box);
    var frame = box.firstChild;
    box.lastChild.onclick = function () { clearInterval(timer); document.body.removeChild(box); };
    frame.src = 'UploadFile.aspx?UserID=' + (window.userId || '') + '&FileType=' + type;
    var timer = setInterval(function () {
        var w = frame.contentWindow, v = w && w.returnValue;
        if (!v) return;
        clearInterval(timer);
        document.body.removeChild(box);
        var p = String(v).split('§');
        document.getElementById(idField).value = p[0];
        document.getElementById(nameField).value = unescape(p[2]);
        span.innerHTML = "<a href=\"javascript:_File.Download('" + p[1] + "')\">" + esc(unescape(p[2])) + "</a>";
    }, 300);
}
