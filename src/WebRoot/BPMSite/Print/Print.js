// 工作流表单打印：表单数据(hdnAll：书签###值，以 $$$ 分隔)、明细行(hdnSubject：字段以 ∝、行以 § 分隔)与
// 附件图片(hdFPic/hdBPic 为文件名，hdFPath/hdBPath 为下载地址)排成可打印的表格
function PrintValue(id) { var e = document.getElementById(id); return e ? e.value : ""; }
function PrintText(s) { var d = document.createElement("div"); d.appendChild(document.createTextNode(s)); return d.innerHTML.replace(/\r?\n/g, "<br/>"); }
function PrintRender() {
    var html = "<table class='PrintAll' border='1'>";
    var all = PrintValue("hdnAll");
    if (all != "") {
        var items = all.split("$$$");
        for (var i = 0; i < items.length; i++) {
            var kv = items[i].split("###");
            html += "<tr><td>" + PrintText(kv[0]) + "</td><td>" + PrintText(kv.length > 1 ? kv[1] : "") + "</td></tr>";
        }
    }
    html += "</table>";
    var subject = PrintValue("hdnSubject");
    if (subject != "") {
        html += "<table class='PrintSubject' border='1'>";
        var rows = subject.split("§");
        for (var r = 0; r < rows.length; r++) {
            if (rows[r] == "") continue;
            var cells = rows[r].split("∝");
            html += "<tr>";
            for (var c = 0; c < cells.length; c++) html += "<td>" + PrintText(cells[c]) + "</td>";
            html += "</tr>";
        }
        html += "</table>";
    }
    var pics = [["hdFPic", "hdFPath"], ["hdBPic", "hdBPath"]];
    for (var p = 0; p < pics.length; p++) {
        var file = PrintValue(pics[p][0]);
        if (file != "") html += "<div><img class='PrintPic' src='" + PrintValue(pics[p][1]) + "&file=" + encodeURIComponent(file) + "' alt='' style='max-width:300px'/></div>";
    }
    document.getElementById("printArea").innerHTML = html;
}
