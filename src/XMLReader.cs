/*
 * Small XML reader that scans from each '<' to the next '>' and returns every element in document
 * order as a flat array. It also links each element to its enclosing open element through Parent
 * and AddChild. Tags starting with '?' are skipped, and a closing tag moves up one level whatever
 * its name. The text between a start tag and the next '<' becomes the element's Element value.
 */
using System.Collections.Generic;
using UnityEngine;

public class XMLAttribute
{
    public XMLAttribute(string name, string val)
    {
        Name = name;
        Value = val;
    }

    public string Name { get; private set; }
    public string Value { get; private set; }
}

public class XMLTag
{
    public XMLTag(string name, string element, XMLAttribute[] attributes, XMLTag parent, int parentLevel)
    {
        Name = name;
        Element = element;
        Attributes = attributes;
        Parent = parent;
        ParentLevel = parentLevel;
        _children = new List<XMLTag>();
    }

    public string Name { get; private set; }
    public string Element { get; private set; }
    public XMLAttribute[] Attributes { get; private set; }
    public XMLTag Parent { get; private set; }
    /// <summary>
    /// Nesting depth when the tag was read, 0 at the top level.
    /// </summary>
    public int ParentLevel { get; private set; }
    /// <summary>
    /// Returns a new array on each call, so changing it does not change the tag's children.
    /// </summary>
    public XMLTag[] Children { get { return _children.ToArray(); } }

    public void AddChild(XMLTag child)
    {
        _children.Add(child);
    }

    private List<XMLTag> _children;
}

public class XMLReader
{
    public static XMLTag[] Read(string xmlString)
    {
        List<XMLTag> tags = new List<XMLTag>();
        XMLTag parentTag = null;

        int tagStart = 0;
        int tagEnd = 0;

        int parentLvl = 0;

        // Each search resumes from the previous '>'; the loop stops when no further '<' or
        // matching '>' is found.
        for (; tagStart <= xmlString.Length; tagStart = tagEnd)
        {
            bool autoClosed = true;
            //Find tag start
            tagStart = xmlString.IndexOf('<', tagStart);

            //No more tags in this file
            if (tagStart == -1) break;

            tagStart++;

            //Find tag end
            tagEnd = xmlString.IndexOf('>', tagStart);
            //Ops.. 
            if (tagEnd == -1) break;

            //Get tag name and attributes
            string tagWithAttributes = xmlString.Substring(tagStart, tagEnd - tagStart);
            if (tagWithAttributes.StartsWith("?"))
            {
                continue;
            }

            //Is it closing tag?
            if (tagWithAttributes.StartsWith("/"))
            {
                //go 1 level above in tag tree
                parentLvl = (parentLvl > 0) ? parentLvl - 1 : parentLvl;
                // At the top level, parentTag stays null and parentLvl stays 0.
                parentTag = (parentTag == null || parentTag.Parent == null) ? null : parentTag.Parent;
                continue;
            }

            //Get collections of attributes for the tag
            string tagElem = string.Empty;
            //are we a self closing tag??
            if (!tagWithAttributes.EndsWith("/"))
            {
                autoClosed = false;
                // Text is read only up to the next '<', so an element with children keeps just the
                // text before its first child: "<a> hi <b/></a>" gives a the Element "hi".
                int tagContentEnd = xmlString.IndexOf('<', tagEnd);
                if (tagContentEnd == -1)
                    break;
                tagElem = xmlString.Substring(tagEnd + 1, tagContentEnd - tagEnd - 1);
                tagElem = tagElem.Trim();
            }
            else
            {
                // Remove self closing char part (/)
                tagWithAttributes = tagWithAttributes.Remove(tagWithAttributes.Length - 1);
            }

            // Attributes are space-separated name="value" pairs; empty pieces from repeated or
            // trailing spaces are skipped.
            string[] tagWithAttributesArray = tagWithAttributes.Split(' ');
            string tagName = tagWithAttributesArray[0];

            if (string.IsNullOrEmpty(tagName))
                continue;

            List<XMLAttribute> attributes = new List<XMLAttribute>();
            for (int i = 1; i < tagWithAttributesArray.Length; i++)
            {
                string[] attrWithVals = tagWithAttributesArray[i].Split('=');
                if (string.IsNullOrEmpty(tagWithAttributesArray[i]))
                    continue;

                // The value is trimmed and its first and last characters, the quotes, are dropped:
                // size="12" yields size and 12.
                attributes.Add(new XMLAttribute(attrWithVals[0], attrWithVals[1].Trim().Substring(1, attrWithVals[1].Trim().Length - 2)));

            }

            //create XMLTag
            XMLTag t = new XMLTag(tagName, tagElem, attributes.ToArray(), parentTag, parentLvl);
            if (parentTag != null)
            {
                parentTag.AddChild(t);
            }

            // Only an element that is not self-closing becomes the parent of the tags after it and
            // raises the level.
            if (!autoClosed)
            {
                //this is the new parent tag
                parentLvl++;
                parentTag = t;
            }

            tags.Add(t);
        }

        return tags.ToArray();
    }
}
