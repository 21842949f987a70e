/*
 * Helpers for reading attributes and child elements from XmlNode trees, falling back to defaults
 * when a value is missing.
 */
using System;
using System.Xml;

namespace elriria.ecommerce.pos2009.ralvitro
{
    public static class XMLUtils
    {
        /// <summary>
        /// Upper-cases the result, the default included; for example "yes" becomes "YES" and a
        /// default "n" becomes "N".
        /// </summary>
        public static string XMLAttribAsString(XmlNode xNode, string sAttributeName, string sDefaultValue)
        {
            return XMLAttribAsStringLiteral(xNode, sAttributeName,sDefaultValue).ToUpper();
        }


        public static string XMLAttribAsString(XmlNode xNode, string sAttributeName)
        {
            return XMLAttribAsStringLiteral(xNode, sAttributeName, string.Empty).ToUpper();
        }

        public static string XMLAttribAsStringLiteral(XmlNode xNode, string sAttributeName, string sDefaultValue)
        {
            // Nodes that are not elements, such as text or comments, get the default.
            if (xNode.NodeType == XmlNodeType.Element)
            {
                XmlNode xAttrib = xNode.Attributes.GetNamedItem(sAttributeName);


                if (xAttrib == null) return sDefaultValue;

                return xAttrib.Value;
            }

            return sDefaultValue;
        }

        public static string XMLAttribAsStringLiteral(XmlNode xNode, string sAttributeName)
        {
            return XMLAttribAsStringLiteral(xNode, sAttributeName, string.Empty);
        }

        public static XmlNode getFirstChildByName(XmlNode xNode, string sNodeName)
        {
            if (xNode == null) return null;

            // Searches direct children only and returns the first whose Name matches exactly
            // (case-sensitive), or null.
            for (XmlNode x = xNode.FirstChild; x != null; x = x.NextSibling)
            {
                if (x.Name == sNodeName) return x;
            }


            return null;
        }

        public static string getElementContent(XmlNode xNode)
        {


            if (xNode == null) return String.Empty;

            // InnerText joins the text of all descendants, so text in nested elements is included.
            return xNode.InnerText;
        }
    }
}
