// Stand-in for Telerik's RadTreeView: renders its nodes as nested lists (the text in a span.RadText titled with
// the node's ToolTip; ImageUrl is not drawn), check boxes (named after the tree) on checkable nodes, and expands
// a ServerSideCallBack node by asking the same page for its children (?RadTreeView=<tree>&RadTreeNode=<value>):
// the page sees IsCallBack, the tree raises NodeExpand and answers the children's HTML.
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Telerik.WebControls
{
    public enum ExpandMode { ClientSide, ServerSide, ServerSideCallBack }

    public class RadTreeNodeCollection : List<RadTreeNode> { }

    public class RadTreeNode : WebControl
    {
        public string Text = "";
        public string Value = "";
        public string ImageUrl = "";
        public bool Checkable = true;
        public bool Expanded;
        public ExpandMode ExpandMode = ExpandMode.ClientSide;
        public readonly RadTreeNodeCollection Nodes = new RadTreeNodeCollection();
    }

    public class RadTreeNodeEventArgs : EventArgs
    {
        public RadTreeNode NodeClicked;
    }

    public class RadTreeView : WebControl
    {
        public delegate void RadTreeViewEventHandler(object o, RadTreeNodeEventArgs e);

        public event RadTreeViewEventHandler NodeExpand;
        public bool CheckBoxes;
        public readonly RadTreeNodeCollection Nodes = new RadTreeNodeCollection();

        public bool IsCallBack
        {
            get { return Page != null && Page.Request.QueryString["RadTreeView"] == UniqueID; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!IsCallBack)
                return;
            var node = new RadTreeNode { Value = Page.Request.QueryString["RadTreeNode"] ?? "" };
            if (NodeExpand != null)
                NodeExpand(this, new RadTreeNodeEventArgs { NodeClicked = node });
            var sb = new StringBuilder();
            RenderNodes(sb, node.Nodes);
            Page.Response.Clear();
            Page.Response.ContentType = "text/html";
            Page.Response.Write(sb.ToString());
            Page.Response.End();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var sb = new StringBuilder("<div class=\"RadTree\" id=\"" + ClientID + "\"><ul>");
            RenderNodes(sb, Nodes);
            sb.Append("</ul></div><script type=\"text/javascript\">(function () {\n");
            sb.Append("var tree = document.getElementById('" + ClientID + "');\n");
            sb.Append("tree.addEventListener('click', function (e) {\n");
            sb.Append("  var t = e.target; if (!t.classList.contains('RadToggle')) return;\n");
            sb.Append("  var li = t.parentNode, ul = li.querySelector('ul');\n");
            sb.Append("  if (li.getAttribute('data-load') == '1') {\n");
            sb.Append("    li.setAttribute('data-load', '0');\n");
            sb.Append("    var x = new XMLHttpRequest(), u = window.location.href.replace(/#.*$/, '');\n");
            sb.Append("    x.open('GET', u + (u.indexOf('?') < 0 ? '?' : '&') + 'RadTreeView=" + HttpUtility.JavaScriptStringEncode(UniqueID) + "&RadTreeNode=' + encodeURIComponent(li.getAttribute('data-value')), false);\n");
            sb.Append("    x.send(); ul.innerHTML = x.responseText;\n");
            sb.Append("  }\n");
            sb.Append("  var open = ul.style.display == 'none'; ul.style.display = open ? '' : 'none'; t.textContent = open ? '−' : '+';\n");
            sb.Append("});\n})();</script>");
            writer.Write(sb.ToString());
        }

        private void RenderNodes(StringBuilder sb, RadTreeNodeCollection nodes)
        {
            foreach (RadTreeNode n in nodes)
            {
                bool lazy = n.ExpandMode == ExpandMode.ServerSideCallBack && n.Nodes.Count == 0;
                bool parent = lazy || n.Nodes.Count > 0;
                sb.Append("<li data-value=\"" + HttpUtility.HtmlAttributeEncode(n.Value) + "\"" + (lazy ? " data-load=\"1\"" : ""));
                foreach (string key in n.Attributes.Keys)
                    sb.Append(" data-" + HttpUtility.HtmlAttributeEncode(key.ToLowerInvariant()) + "=\"" + HttpUtility.HtmlAttributeEncode(n.Attributes[key]) + "\"");
                sb.Append(">");
                sb.Append(parent ? "<span class=\"RadToggle\" style=\"cursor:pointer\">" + (n.Expanded ? "−" : "+") + "</span> " : "<span>　</span> ");
                if (CheckBoxes && n.Checkable)
                    sb.Append("<input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(n.Value) + "\" data-text=\"" + HttpUtility.HtmlAttributeEncode(n.Text) + "\" /> ");
                sb.Append("<span class=\"RadText\" title=\"" + HttpUtility.HtmlAttributeEncode(n.ToolTip) + "\">" + HttpUtility.HtmlEncode(n.Text) + "</span>");
                if (parent)
                {
                    sb.Append("<ul" + (n.Expanded ? "" : " style=\"display:none\"") + ">");
                    RenderNodes(sb, n.Nodes);
                    sb.Append("</ul>");
                }
                sb.Append("</li>");
            }
        }

        public RadTreeNode FindNodeByValue(string value)
        {
            return Find(Nodes, value);
        }

        private static RadTreeNode Find(RadTreeNodeCollection nodes, string value)
        {
            foreach (RadTreeNode n in nodes)
            {
                if (n.Value == value)
                    return n;
                RadTreeNode found = Find(n.Nodes, value);
                if (found != null)
                    return found;
            }
            return null;
        }

        public string GetXml()
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("Tree"));
            Write(doc.DocumentElement, Nodes);
            return doc.OuterXml;
        }

        private static void Write(XmlElement parent, RadTreeNodeCollection nodes)
        {
            foreach (RadTreeNode n in nodes)
            {
                XmlElement e = parent.OwnerDocument.CreateElement("Node");
                e.SetAttribute("Text", n.Text);
                e.SetAttribute("Value", n.Value);
                e.SetAttribute("Checkable", n.Checkable ? "1" : "0");
                e.SetAttribute("Expanded", n.Expanded ? "1" : "0");
                e.SetAttribute("ExpandMode", n.ExpandMode.ToString());
                parent.AppendChild(e);
                Write(e, n.Nodes);
            }
        }

        public void LoadXmlString(string xml)
        {
            Nodes.Clear();
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            Read(doc.DocumentElement, Nodes);
        }

        private static void Read(XmlElement parent, RadTreeNodeCollection nodes)
        {
            foreach (XmlNode x in parent.ChildNodes)
            {
                var e = x as XmlElement;
                if (e == null)
                    continue;
                // In this stub a Node element without an ExpandMode attribute makes Enum.Parse
                // throw, so only XML in the form GetXml writes will load. Telerik's tree also
                // loads nodes that carry only Text and Value, leaving their other properties at
                // the defaults.
                var n = new RadTreeNode
                {
                    Text = e.GetAttribute("Text"),
                    Value = e.GetAttribute("Value"),
                    Checkable = e.GetAttribute("Checkable") != "0",
                    Expanded = e.GetAttribute("Expanded") == "1",
                    ExpandMode = (ExpandMode)Enum.Parse(typeof(ExpandMode), e.GetAttribute("ExpandMode"))
                };
                nodes.Add(n);
                Read(e, n.Nodes);
            }
        }
    }
}
