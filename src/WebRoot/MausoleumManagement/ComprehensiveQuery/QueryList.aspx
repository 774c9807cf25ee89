<%@ Page Language="C#" AutoEventWireup="true" Inherits="webroot.MausoleumManagement.ComprehensiveQuery.QueryList" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>综合查询</title>
<style>body { font:13px sans-serif; } .Table td { border:1px solid #ccc; padding:2px 6px; } .bar { display:inline-block; height:14px; vertical-align:middle; } .box { float:left; margin:8px; }</style>
</head>
<body>
<form id="form1" runat="server"></form>
<div id="g1" class="box"></div><div id="g1d" class="box"></div>
<div style="clear:both"></div>
<div id="g2" class="box"></div><div id="g3" class="box"></div><div id="g4" class="box"></div>
<script type="text/javascript">
var Q = webroot.MausoleumManagement.ComprehensiveQuery.QueryList;
function bars(counts, names, colors) { var h = ''; for (var i = 0; i < counts.length; i++) h += '<div>' + names[i] + ' <span class="bar" style="width:' + (counts[i] * 10) + 'px;background:' + colors[i] + '"></span> ' + counts[i] + '</div>'; return h; }
Q.InitGraph01('', function (r) {
    if (r.error) { document.getElementById('g1').innerHTML = r.error.Message; return; }
    var p = unescape(r.value).split('|');
    document.getElementById('g1').innerHTML = p[5] + bars(p.slice(0, 5), ['已售', '可售', '预定', '预留', '不可售'], p.slice(7, 12));
    document.getElementById('g1d').innerHTML = p[6];
});
Q.InitGraph02('', function (r) { if (!r.error) document.getElementById('g2').innerHTML = unescape(r.value).split('|')[1] || '<b>墓位销售额排名</b><br/>没有合同'; });
Q.InitGraph03('', function (r) { if (!r.error) document.getElementById('g3').innerHTML = unescape(r.value).split('|')[4]; });
Q.InitGraph04('', function (r) { if (!r.error) document.getElementById('g4').innerHTML = unescape(r.value).split('|')[5]; });
</script>
</body>
</html>
