using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Collections.Generic;

class DialogParser
{
	private static Dictionary<string, int> i;

    /// <summary>
    /// Each "string" or "objective" element becomes one entry, numbered in document order; other
    /// elements are ignored.
    /// </summary>
    public static void ParseDialogStream(Stream stream, ArrayList dialogueLines)
    {
        XmlTextReader reader = new XmlTextReader(stream);
        // No resolver, so the reader does not fetch external entities or DTDs named in the XML.
        reader.XmlResolver = null;

        Hashtable aux = new Hashtable();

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
                        // The table is cleared only when the element has attributes; an element
                        // without any reuses the previous element's values.
                        aux.Clear();
                        for (int i = 0; i < reader.AttributeCount; i++)
                        {
                            reader.MoveToAttribute(i);
                            aux.Add(reader.Name, reader.Value);
                        }
                    }

                    switch (name)
                    {
                        case "string":
                            DialogLine strDl = new DialogLine();
                            
                            if (aux.ContainsKey("id"))
                                strDl.Id = aux["id"].ToString();
                            
                            // "who" and "value" are required; a missing one makes the indexer
                            // return null and ToString throws out of the parse.
                            strDl.Who = aux["who"].ToString();
                            
							if (aux.ContainsKey("exp"))
								strDl.Expression = aux["exp"].ToString();
							else
								strDl.Expression = string.Empty;
							
                            // A literal backslash-n in the attribute becomes a real line break,
                            // e.g. "Hi\nthere" shows on two lines.
                            strDl.Txt = aux["value"].ToString().Replace("\\n", "\n");

                            strDl.LineNum = lineNum;

                            dialogueLines.Add(strDl);

                            lineNum++;
                            break;

                        case "objective":
                            ObjectiveLine objDl = new ObjectiveLine();

                            objDl.Id = aux["id"].ToString();

                            if (aux.ContainsKey("goto"))
                                objDl.GotoLine = aux["goto"].ToString();

                            if (aux.ContainsKey("except"))
                                objDl.Except = aux["except"].ToString();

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
