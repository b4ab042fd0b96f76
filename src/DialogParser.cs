/*
 * Reads dialogue XML with a forward-only XmlTextReader and appends one entry per recognised
 * element to the caller's list, in document order. "string" elements become DialogLine entries and
 * "objective" elements become ObjectiveLine entries. All other elements, text and end tags are
 * skipped without using a number. One counter numbers both kinds, so when the list starts empty
 * each entry's LineNum matches its position.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Collections.Generic;

class DialogParser
{

    public static void ParseDialogStream(Stream stream, ArrayList dialogueLines)
    {
        XmlTextReader reader = new XmlTextReader(stream);
        // With no resolver, the reader does not fetch external DTDs or entities.
        reader.XmlResolver = null;

        Hashtable attributes = new Hashtable();

        int lineNum = 0;
        while (reader.Read())
        {
            string name = reader.Name;
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:

                    // Process attributes for the element
                    if (reader.HasAttributes)
                    {
                        // The table is cleared only for elements that carry attributes, so an
                        // element with none sees the previous element's values.
                        attributes.Clear();
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);
                            attributes.Add(reader.Name, reader.Value);
                        }
                    }

                    switch (name)
                    {
                        case "string":
                            DialogLine strDl = new DialogLine();
                            
                            if (attributes.ContainsKey("id"))
                                strDl.Id = attributes["id"].ToString();
                            
                            // "who" and "value" are required. A missing key gives null from the
                            // Hashtable, and ToString then throws.
                            strDl.Who = attributes["who"].ToString();
                            
							if (attributes.ContainsKey("exp"))
								strDl.Expression = attributes["exp"].ToString();
							else
								strDl.Expression = string.Empty;
							
                            // Turns the two-character sequence backslash-n written in the
                            // attribute into a real line break.
                            strDl.Txt = attributes["value"].ToString().Replace("\\n", "\n");

                            strDl.LineNum = lineNum;

                            dialogueLines.Add(strDl);

                            lineNum++;
                            break;

                        case "objective":
                            ObjectiveLine objDl = new ObjectiveLine();

                            objDl.Id = attributes["id"].ToString();

                            if (attributes.ContainsKey("goto"))
                                objDl.GotoLine = attributes["goto"].ToString();

                            if (attributes.ContainsKey("except"))
                                objDl.Except = attributes["except"].ToString();

                            objDl.LineNum = lineNum;

                            dialogueLines.Add(objDl);
                            lineNum++;
                            break;
                    }
                    break;
                case XmlNodeType.EndElement:
                    break;
                default:
                    break;
            }
        }
        reader.Close();
    }
}
