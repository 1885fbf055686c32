using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Gui.Forms
{
    public static class TreeViewExtension
    {
        /// <summary>
        /// Method for creating a treeview from an XML content in a string object.
        /// </summary>
        /// <param name="trvwXmlData">Instance of treeview control</param>
        /// <param name="xml">XML data</param>
        public static void CreateTree(this TreeView trvwXmlData, string xml)
        {
            var xDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched.
            xDoc.XmlResolver = null;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(xml);
                ms.Write(bytes, 0, bytes.Length);
                // Load reads from the current position, which is at the end after Write.
                ms.Seek(0, System.IO.SeekOrigin.Begin); //need to reset position
                xDoc.Load(ms);
            }
            trvwXmlData.Nodes.Clear();
            // The root label is taken from the element name before filtering.
            trvwXmlData.Nodes.Add(new TreeNode(xDoc.DocumentElement.Name));
            TreeNode tNode = trvwXmlData.Nodes[0];
            RemoveEmptyNodes(xDoc);
            if (xDoc.DocumentElement != null)
            {
                AddNode(xDoc.DocumentElement, tNode);
            }
        }

        /// <summary>
        /// Filter out empty nodes from the profile_dump xml.
        /// Return true if a non-empty node was found.
        /// </summary>
        private static bool RemoveEmptyNodes(XmlNode topNode)
        {
            bool found = false;
            List<XmlNode> nodesToDelete = new List<XmlNode>();
            // Deletion waits until the loop ends, because removing a child during enumeration
            // would disturb the loop.
            foreach (XmlNode child in topNode.ChildNodes)
            {
                // This node is always dropped, whatever it holds.
                if (child.Name == "LastTimeUpdated")
                {
                    nodesToDelete.Add(child);
                }
                else if (child.HasChildNodes)
                {
                    var found1 = RemoveEmptyNodes(child);
                    if (!found1)
                    {
                        nodesToDelete.Add(child);
                    }
                    found |= found1;
                }
                else
                {
                    // An element without children has a null Value, so it is removed. Text made
                    // only of whitespace counts as content. Attributes are not child nodes, so
                    // they do not keep an element.
                    if (string.IsNullOrEmpty(child.Value))
                    {
                        nodesToDelete.Add(child);
                    }
                    else
                    {
                        found = true;
                    }
                }
            }

            foreach (XmlNode node in nodesToDelete)
            {
                topNode.RemoveChild(node);
            }
            return found;
        }

        /// <summary>
        /// Method for adding a treenode into the GUI treeview control, for display of XML data.
        /// This is done by taking the incoming XML information, translating that to a tree, and
        /// then adding each new tree node to the parent tree node.
        /// </summary>
        /// <param name="inXmlNode">incoming XML node</param>
        /// <param name="inTreeNode">incoming tree node</param>
        private static void AddNode(XmlNode inXmlNode, TreeNode inTreeNode)
        {
            if (inXmlNode.HasChildNodes)
            {
                XmlNode xNode;
                TreeNode tNode;
                XmlNodeList nodeList;

                nodeList = inXmlNode.ChildNodes;
                for (int i = 0; i <= nodeList.Count - 1; i++)
                {
                    // Each new tree node starts with no children, so index i matches the XML child
                    // just added.
                    xNode = inXmlNode.ChildNodes[i];
                    inTreeNode.Nodes.Add(new TreeNode(xNode.Name));
                    tNode = inTreeNode.Nodes[i];
                    AddNode(xNode, tNode);
                }
            }
            else
            {
                // A text node shows its trimmed text in place of its "#text" label, so <Name> abc
                // </Name> shows Name with a child abc.
                inTreeNode.Text = inXmlNode.InnerText.Trim();
            }
        }
    }
}
