<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet.HouseAreaChangeIndex" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>面积变更明细</title><style>body { margin:0; } iframe { border:0; width:100%; height:95vh; }</style></head>
<body><iframe src="HouseAreaChageDetail.aspx"></iframe></body>
</html>
