<%@ Page Language="C#" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><meta http-equiv="refresh" content="0;url=<%= ResolveUrl("~/BPMSite/Common/TaskRule.aspx") %>" /><title>任务规则</title></head><body></body></html>
