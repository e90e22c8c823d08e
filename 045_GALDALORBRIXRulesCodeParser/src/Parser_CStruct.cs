/*
 * Turns the text of a C header into an XmlDocument that describes rule interfaces. Parse first
 * reads lines up to the first "typedef struct" line and collects #define constants into defs,
 * guessing a type for each. It then scans from the top and turns each typedef struct body into a
 * class element holding a description, a name, member properties and a snapshot of the defines.
 * Member lines pass through the comment helpers before their declaration is read. Each property is
 * written only when the next declaration, blank line or closing brace arrives, so later comment
 * lines can still join it.
 */
using System;
using System.Collections;
using System.Xml;
using System.Globalization;

namespace GALDALOR.BRIX.Rules.CodeParser
{
	public class Parser_CStruct
	{
		/// <summary>
		/// Built anew by SetupXmlDoc on each Parse call; every node is created from it.
		/// </summary>
		private XmlDocument xmldoc;
		/// <summary>
		/// The props element of the struct being read; AddProperty appends to it, so it must be set
		/// before any member is flushed.
		/// </summary>
		private XmlNode props;
		private XmlNode currentClass;
		private XmlNode classes;
		/// <summary>
		/// Ends the member-line loop once a line containing '}' is read.
		/// </summary>
		private bool structFinished;
		/// <summary>
		/// Text written into each struct class's description element.
		/// </summary>
		private string description = "";
		/// <summary>
		/// One #define: its name, its value text, and a type guessed as int, double, string or
		/// char[size].
		/// </summary>
		private struct Definition
		{
			public string name;
			public string type;
			public string val;
		};
		/// <summary>
		/// Definitions with unique names. A redefinition removes the older entry and appends the
		/// new one at the end. The list is cleared when Parse returns, so a later call on the same
		/// instance starts empty.
		/// </summary>
		private ArrayList defs = new ArrayList();
		public Parser_CStruct()
		{
			xmldoc = null;
		}
		
		/// <summary>
		/// Array dimensions in the name move into the type. Name "vals[3][4]" with type "int"
		/// splits on '[' into "vals", "3]" and "4]", giving name "vals" and type "int[3,4]". A name
		/// without '[' is kept whole.
		/// </summary>
		private void AddProperty(string name, string type, string comment)
		{
			string[] sarray = name.Split('[');
			string ntype = type;
			
			string fname;
			if(sarray.GetLength(0) > 1) {
				ntype += "[";
				for(int ii = 1; ii < sarray.GetLength(0); ii++) {
					if(ii > 1)
						ntype += ",";
					int last = sarray[ii].IndexOf(']');
					string dim = sarray[ii].Substring(0, last);
					ntype += dim;
				}
				ntype += "]";
				fname = sarray[0];
			} else {
				fname = name;
			}

			XmlNode prop = xmldoc.CreateNode(XmlNodeType.Element, "property", "");			
			props.AppendChild(prop);
			
			XmlNode el = xmldoc.CreateNode(XmlNodeType.Element, "name", "");
			el.InnerText = fname;
			prop.AppendChild(el);
			
			el = xmldoc.CreateNode(XmlNodeType.Element, "type", "");
			el.InnerText = ntype;
			prop.AppendChild(el);
			
			el = xmldoc.CreateNode(XmlNodeType.Element, "description", "");
			// Double quotes in the description become two single quotes.
			comment = comment.Replace("\"", "''");
			el.InnerText = comment;
			prop.AppendChild(el);	
				
		}
		
		/// <summary>
		/// Builds the RuleInterface/interface/classes skeleton; classes receives every class
		/// element.
		/// </summary>
		private void SetupXmlDoc()
		{
			xmldoc = new XmlDocument();
			props = null;
			xmldoc.PreserveWhitespace = true;
			
			XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "RuleInterface", "");
			xmldoc.AppendChild(node);

			XmlNode inferface = xmldoc.CreateNode(XmlNodeType.Element, "interface", "");
			node.AppendChild(inferface);

			classes = xmldoc.CreateNode(XmlNodeType.Element, "classes", "");
			inferface.AppendChild(classes);
		}
		
		/// <summary>
		/// Prints the problem and the offending text to the console and parsing goes on. The
		/// declaration involved is not recorded, because attr stays empty.
		/// </summary>
		private void AddError(string error, string context)
		{
			Console.Write(error + Environment.NewLine + Environment.NewLine + context + Environment.NewLine);
		}
		
		public XmlDocument Parse(string input, string filename)
		{
			string attr = "";
			string type = "";
			string comment = "";
			string lineComment;
			bool postComment;
			bool nextsuccess;
			
			// Read position in input; -1 means the end was reached, and GetLine then returns only
			// empty lines.
			int index = 0;

			SetupXmlDoc();
			
			bool finished = false;
			bool parseHeader = false;
			while(!finished) {
				// Header pass: runs once, reading lines until a "typedef struct" line or the end
				// of input.
				while(!parseHeader) {
					if(index >= 0) {
						string line = GetLine(input, ref index);
						if(line.StartsWith("#define")) {
							Definition def = new Definition();
							int pos = "#define ".Length;
							line = line.Replace('\t', ' ');						
							// For "#define MAX 10", tabs become spaces, d is "MAX 10", the name is
							// "MAX" and the value is "10". A define without a value has no space
							// in d and is ignored.
							string d = line.Substring(pos, line.Length-pos).Trim();
							int last = d.IndexOf(' ');
							if(last > 0) {
								def.name = d.Substring(0, last).Trim();
								string v = d.Substring(last, d.Length-last).Trim();
								int end = v.IndexOf("//");
								if(end < 0)
									end = v.IndexOf("/*");
								if(end > 0) {
									def.val = v.Substring(0, end).Trim();
								} else if(v.EndsWith("\\")) {
									line = v.TrimEnd(new char[]{'\\'}) + GetLine(input, ref index).Trim();
									end = line.IndexOf("//");
									if(end < 0)
										end = line.IndexOf("/*");
									if(end > 0) {
										def.val = line.Substring(0, end).Trim();
									} else {
										def.val = line.Trim();
									}
								} else {
									def.val = v.Trim();
								}
								// Values without '.' are int when int.Parse accepts them, and
								// values with '.' are double when they parse under en-US rules;
								// anything else is string. "12" gives int, "3.5" gives double, and
								// "99999999999" gives string by overflow.
								if(def.val.IndexOf('.') < 0) {
									try {
										int.Parse(def.val);
										def.type = "int";
									} catch( FormatException ) {
										def.type = "string";
									} catch( OverflowException ) {
										def.type = "string";
									}
								} else {
									try {
										CultureInfo ciEnUS = new CultureInfo("en-US");	
										double.Parse(def.val, ciEnUS);
										def.type = "double";
									} catch( FormatException ) {
										def.type = "string";
									}								
								}
								// A value such as "char[LEN+1]" becomes a sized char type with an
								// empty value. With LEN earlier defined as 20, the '+' branch
								// turns "LEN+1" into "20+1" and then 21, giving "char[21]". A bare
								// "LEN" has no operator and stays as the name.
								if(def.type == "string" && def.val.StartsWith("char[")) {
									int p1 = def.val.IndexOf('[');
									int p2 = def.val.IndexOf(']');
									string size = def.val.Substring(p1+1, p2-(p1+1));
									
									foreach(Definition d2 in defs) {
										if(size.CompareTo(d2.name) == 0) {
											size = d2.name;
										} else if(size.IndexOf(d2.name) >= 0) {									
											if(size.IndexOfAny(new char[]{'+', '-'}) < 0)
												continue;
											size = size.Replace(d2.name, d2.val);
											char[] sep = new char[]{'+', '-'};
											// Sizes without '+' or '-' were skipped above, so i
											// is found here.
											int i = size.IndexOfAny(sep);
											string v1 = size.Substring(0, i);
											string v2 = size.Substring(i+1);
											// Only one operator is handled: the text is split at
											// the first '+' or '-', and both sides must be whole
											// numbers.
											if(size.IndexOf('+') > 0) {
												int x = int.Parse(v1) + int.Parse(v2);
												size = x.ToString();
											} else if(size.IndexOf('-') > 0) {
												int x = int.Parse(v1) - int.Parse(v2);
												size = x.ToString();
											}
										}
									}
								
									def.type = "char[" + size + "]";
									def.val = "";
								}
							
								// check for a definition first
								bool found = false;
								int index2 = 0;
								// Finds an earlier entry with the same name, which is removed so
								// the new one replaces it at the end of defs.
								foreach(Definition d2 in defs) {
									if(d2.name.Equals(def.name)) {
										found = true;
										index2 = defs.IndexOf(d2);
									}
								}
								if(found)
									defs.RemoveAt(index2);
								
								defs.Add(def);
							}
						} else if(line.StartsWith("typedef struct")) {
							parseHeader = true;
							index = 0;
						}
					} else {
						// No struct in the input: one class is made holding the defines, named
						// from filename between its last backslash and last dot, so "rules.h"
						// gives "rules".
						currentClass = xmldoc.CreateNode(XmlNodeType.Element, "class", "");
						XmlNode classname = xmldoc.CreateNode(XmlNodeType.Element, "name", "");
						int l1 = filename.LastIndexOf("\\");
						int l2 = filename.LastIndexOf(".");
						classname.InnerText = filename.Substring(l1+1, l2-(l1+1));
						currentClass.AppendChild(GetDefinedValues());
						currentClass.AppendChild(classname);
						classes.AppendChild(currentClass);
							
						// skip to end
						parseHeader = true;
						finished = true;
					}
				}
				
				// Struct pass: each outer iteration finds the next "typedef struct" after index,
				// moves just past its '{' and reads member lines until one contains '}'.
				structFinished = false;
				if(index >= 0)
					index = input.IndexOf("typedef struct", index);
				
				if(index < 0)
					finished = true;
				
				if(!finished) {
					index = input.IndexOf("{", index);
					index++;
					currentClass = xmldoc.CreateNode(XmlNodeType.Element, "class", "");
					classes.AppendChild(currentClass);
					
					XmlNode desc = xmldoc.CreateNode(XmlNodeType.Element, "description", "");
					desc.InnerText = description;				
					currentClass.AppendChild(desc);	
					
					// A fresh props element for each struct; it is attached to the class only when
					// the closing line is reached.
					props = xmldoc.CreateNode(XmlNodeType.Element, "props", "");
					while(!structFinished) {
						string line = GetLine(input, ref index);
						// A blank line flushes the pending member, so comments after a blank line
						// no longer attach to it.
						if(line.Length == 0) {
							if(attr.Length > 0)
								AddProperty(attr, type, comment);
							attr = "";
							type = "";
							comment = "";
						}
						else {
							string mcomment = "";
							nextsuccess = HasComment(ref line, out lineComment, out postComment);
							while(nextsuccess && postComment != false) {
								mcomment = mcomment + lineComment + Environment.NewLine;
								nextsuccess = HasComment(ref line, out lineComment, out postComment);
							}
							if(nextsuccess) {
								mcomment = mcomment + lineComment + Environment.NewLine;
								lineComment = ReadToCommentEnd(input, ref index);
								if(lineComment.Length > 0) {
									mcomment = mcomment + lineComment + Environment.NewLine;
								}
							} else {
								// With no block comment, a trailing // comment is taken instead.
								nextsuccess = HasEndComment(ref line, out lineComment);
								if(nextsuccess)
									mcomment = mcomment + lineComment + Environment.NewLine;
							}
						
							// Code left after the comments are removed first flushes the previous
							// member with its collected comment, then starts a new one.
							if(line.Length > 0) {
								if(attr.Length > 0)
									AddProperty(attr, type, comment);
								attr = "";
								type = "";
								comment = "";
						
								// The name is the first comma- or semicolon-separated entry after
								// the first character that doesn't start with '*'. "} Rule,
								// *PRule;" gives "Rule", and "} *PRule, Rule;" skips "*PRule" and
								// also gives "Rule".
								if(line.IndexOf('}') >= 0) {
									structFinished = true;
									
									XmlNode el = xmldoc.CreateNode(XmlNodeType.Element, "name", "");
									string classname = "";
							
									// find class name
									char[] sep = new char[]{',', ';'};
									bool done = false;
									int start = 1;
									while(!done) {
										int last = line.IndexOfAny(sep, start);
										classname = line.Substring(start, last-start);
										classname = classname.Trim();
										if(!classname.StartsWith("*"))
											done = true;
										else
											start = last+1;
									}
									el.InnerText = classname;
									currentClass.AppendChild(el);
									
									// Order inside the class is description, name, props, then the
									// defines read before the first struct.
									currentClass.AppendChild(props);
									currentClass.AppendChild(GetDefinedValues());
								} else if(line.StartsWith("char ")) {
									// i1 is the length of "char" without its space, so the name
									// begins right after the keyword and is trimmed. "char
									// label[32];" drops its brackets and becomes type RuleString,
									// while "char c;" stays type char; char names skip
									// ReplaceIfDefined.
									int i1 = "char".Length;
									int i2 = line.IndexOf(';');
									if(i2 > i1) {
										type = "char";
										string attname = line.Substring(i1, i2-i1).Trim();
									
										// check for inline declarion
										int i3 = attname.LastIndexOf("[");
										if(i3 >= 0) {
											attname = attname.Substring(0, i3).Trim();
											type = "RuleString";
										}
										
										// A name that still holds a space, such as several words
										// before ';', is reported and not recorded.
										if(attname.IndexOf(" ") >= 0) {
											AddError("Could not parse the property name.", line);
										} else {								
											attr = attname;
										}
									} else {
										AddError("Could not parse the property name.", line);
									}
								} else if(line.StartsWith("int ")) {
									// The name runs from after the keyword and its space to the
									// first ';', with array sizes resolved from defines. With N
									// defined as 8, "int buf[N];" gives "buf[8]".
									int i1 = "int ".Length;
									int i2 = line.IndexOf(';');
									if(i2 > i1) {
										string attname = line.Substring(i1, i2-i1).Trim();										
										if(attname.IndexOf(" ") >= 0) {
											AddError("Could not parse the property name.", line);
										} else {
											attr = ReplaceIfDefined(attname);									
											type = "int";
										}
									} else {
										AddError("Could not parse the property name.", line);
									}
								} else if(line.StartsWith("double ") || line.StartsWith("double\t")) {
									// The keyword may also be followed by a tab; the name is still
									// taken from the seventh character on and trimmed.
									int i1 = "double ".Length;
									int i2 = line.IndexOf(';');
									if(i2 > i1) {
										string attname = line.Substring(i1, i2-i1).Trim();										
										if(attname.IndexOf(" ") >= 0) {
											AddError("Could not parse the property name.", line);
										} else {
											attr = ReplaceIfDefined(attname);									
											type = "double";
										}
									} else {
										AddError("Could not parse the property name.", line);
									}
								} else if(line.StartsWith("long ")) {
									int i1 = "long ".Length;
									int i2 = line.IndexOf(';');
									if(i2 > i1) {
										string attname = line.Substring(i1, i2-i1).Trim();										
										if(attname.IndexOf(" ") >= 0) {
											AddError("Could not parse the property name.", line);
										} else {
											attr = ReplaceIfDefined(attname);									
											type = "long";
										}
									} else {
										AddError("Could not parse the property name.", line);
									}
								} else if(line.StartsWith("short ")) {
									int i1 = "short ".Length;
									int i2 = line.IndexOf(';');
									if(i2 > i1) {
										string attname = line.Substring(i1, i2-i1).Trim();										
										if(attname.IndexOf(" ") >= 0) {
											AddError("Could not parse the property name.", line);
										} else {
											attr = ReplaceIfDefined(attname);									
											type = "short";
										}
									} else {
										AddError("Could not parse the property name.", line);
									}
								} else {
									// Any other type is the first space-separated word, so
									// "RuleDate when;" gives type RuleDate and name "when".
									int end = line.IndexOf(' ');
									string t = line.Substring(0, end);
									t = t.Trim();
									
									int i1 = end + 1;
									int i2 = line.IndexOf(';');
									if(i2 > i1) {
										string attname = line.Substring(i1, i2-i1).Trim();										
										if(attname.IndexOf(" ") >= 0) {
											AddError("Could not parse the property name.", line);
										} else {
											attr = ReplaceIfDefined(attname);									
											type = t;
										}
									} else {
										AddError("Could not parse the property name.", line);
									}
								} 
							}
							// Comments on a declaration line describe that declaration, and
							// comment-only lines add to the member declared before them. With no
							// member pending, they are dropped when the next declaration resets
							// comment.
							comment += mcomment;
						}
					}
				}
			}
			defs.Clear();
			return xmldoc;
		}
		
		private string ReadHeader(string input, ref int index)
		{
			int end = input.IndexOf("typedef struct");
			if(end >= 0) {
				string header = input.Substring(0, end);
				index = end;
				return header;
			}
			
			index = -1;
			return "";
		}
		
		private string ReadClassname(string input, int index)
		{
			bool foundPost = false;
			int end = -1;
			int depth = 0;
			char[] sep = new char[]{'{', '}'};
			char[] sepWhite = new char[]{' ', ',', ';'};
			
			// find struct start declaration
			input = RemoveComments(input);
			index = 0;
			while(!foundPost || depth > 0) {
				end = input.IndexOfAny(sep, index);
				if(end < 0) {
					return "";
				}
				if(input[end] == '}') {
					depth--;
				}
				if(input[end] == '{') {
					depth++;
					foundPost = true;
				}
				if(depth < 0) {
					return "";
				}
				index = end+1;
			}
			string line = GetLine(input, ref end);
			string[] tokens = line.Split(sepWhite);
			
			// find first token longer than 1 char that doesn't start with *
			for(int i = 0; i < tokens.Length; i++) {
				if(tokens[i].Length > 1 && tokens[i][0] != '*') {
					return tokens[i];
				}
			}
			return "";  
		}
		
		private bool HasComment(ref string line, out string comment, out bool complete)
		{	
			bool success = false;
			int end;
			int start;
			complete = false;
			comment = "";
		
			start = line.IndexOf("/*");
			if(start >= 0) {
				success = true;
				end = line.IndexOf("*/", start+2);
				if(end > start) {
					complete = true;
					comment = line.Substring(start + 2, end - start - 2);
					if(line.Length > end + 2)
						line = line.Substring(0, start) + " " + line.Substring(end+2);
					else
						line = line.Substring(0, start);
				} else {
					complete = false;
					comment = line.Substring(start + 2);
					line = line.Substring(0, start);
				}
			}
			line = line.Trim();
			return success;
		}
		
		/// <summary>
		/// Cuts a // comment from line and drops one more leading '/', so "int a; /// count" gives
		/// "count". Returns true only when text follows the slashes; the line loses the comment
		/// either way.
		/// </summary>
		private bool HasEndComment(ref string line, out string comment)
		{
			bool success = false;
			int start;
			comment = "";
		
			start = line.IndexOf("//");
			if(start >= 0) {
				if(line.Length > start + 2) {
					comment = line.Substring(start + 2);
					if(comment.Length > 1 && comment[0] == '/')
						comment = comment.Substring(1);
					comment = comment.Trim();
					success = true;;
				}
				line = line.Substring(0, start);
			}
			line = line.Trim();
			return success;
		}
		
		private string ReadToCommentEnd(string input, ref int index)
		{
			string result;
			int end = input.IndexOf("*/", index);
			if(end >= 0) {			
				result = input.Substring(index, end - index);
				index = FindNewLine(input, end+2);
			} else {
				result = input.Substring(index);
				index = -1;
			}			
			return result;
		}
		
		public string RemoveComments(string input)
		{	
			int start;
			int end;
			
			start = input.IndexOf("/*");
			while(start >= 0) {
				end = input.IndexOf("*/", start+2);
				if(start >= 0 && end > start)
					input = input.Remove(start, end-start+2);
				start = input.IndexOf("/*");
			}
		
			start = input.IndexOf("//");
			while(start >= 0) {
				int lf = input.IndexOf("\n", start+2);
				int cr = input.IndexOf("\r", start+2);
				end = (lf < 0) ? cr : ((cr < 0) ? lf : Math.Min(lf, cr));
				if(end < 0)
					end = input.Length;
				if(start >= 0 && end > start)
					input = input.Remove(start, end-start);
				start = input.IndexOf("//");
			}
			return input;
		}
		
		private int FindNewLine(string input, int index)
		{
			for(; index < input.Length && char.IsWhiteSpace(input[index]); index++) {
				if(input[index] == '\n') {
					index++; // move to start of next line
					break;
				}
			}
			if(index >= input.Length) {
				index = -1;
			}
			
			return index;
		}
		
		/// <summary>
		/// Returns the trimmed text from index to the next '\n', which also drops a trailing '\r',
		/// and moves index past it. The last line sets index to -1, and every later call returns
		/// "".
		/// </summary>
		private string GetLine(string input, ref int index)
		{
			if(index < 0)
				return "";
		
			string line;
			int end;
			
			end = input.IndexOf('\n', index);
			
			if(end >= 0) {
				line = input.Substring(index, end - index);
				index = end + 1;
			} else {
				line = input.Substring(index);
				index = -1;
			}
			
			return line.Trim();
		}

		/// <summary>
		/// Snapshot of defs as a definedValues element with a name, type and val for each entry, in
		/// defs order.
		/// </summary>
		private XmlNode GetDefinedValues()
		{
			XmlNode node = xmldoc.CreateNode(XmlNodeType.Element, "definedValues", "");	
				
			foreach(Definition def in defs) {
				XmlNode defNode = xmldoc.CreateNode(XmlNodeType.Element, "definedValue", "");
				XmlNode name = xmldoc.CreateNode(XmlNodeType.Element, "name", "");
				XmlNode type = xmldoc.CreateNode(XmlNodeType.Element, "type", "");
				XmlNode val = xmldoc.CreateNode(XmlNodeType.Element, "val", "");
				
				name.InnerText = def.name;
				defNode.AppendChild(name);
				
				type.InnerText = def.type;
				defNode.AppendChild(type);
				
				val.InnerText = def.val;
				defNode.AppendChild(val);
				
				node.AppendChild(defNode);
			}
			return node;
		}
		
		
		/// <summary>
		/// Resolves array sizes in a member name against defs, one '[' at a time. A size equal to a
		/// define's name is replaced by its value everywhere in name. A size holding '+' or '-'
		/// gets the value substituted and the sum or difference computed: with N as 10, "a[N+1]"
		/// becomes "a[10+1]", w1 is "10", w2 is "1", and the result is "a[11]". With no defines the
		/// name is returned unchanged.
		/// </summary>
		private string ReplaceIfDefined(string name)
		{
			int start = 0;
			int end = 0;
			bool done = false;
			
			while(!done) {
				start = name.IndexOf('[', start);
				if(defs.Count != 0 && start >= 0) {
					end = name.IndexOf(']', start);
					if(end < 0) {
						AddError("Invalid property declaration", name);
						return name;
					}
					string size = name.Substring(start+1, end-(start+1)).Trim();					
					foreach(Definition d in defs) {
						if(size.CompareTo(d.name) == 0) {
							name = name.Replace(size, d.val);
						} else if(size.IndexOf(d.name) >= 0) {
							if(size.IndexOfAny(new char[]{'+', '-'}) < 0)
								continue;
							name = name.Replace(d.name, d.val);
							string v1 = name.Substring(start+1, name.IndexOf(']', start)-(start+1));							
							char[] sep = new char[]{'+', '-'};
							int i = name.IndexOfAny(sep);
							string w1 = name.Substring(start+1, i-start-1);
							string w2 = name.Substring(i+1, name.IndexOf(']', i)-i-1);
							if(name.IndexOf('+') > 0) {
								int x = int.Parse(w1) + int.Parse(w2);
								name = name.Replace(v1, x.ToString());
							} else if(name.IndexOf('-') > 0) {
								int x = int.Parse(w1) - int.Parse(w2);
								name = name.Replace(v1, x.ToString());
							}
						}
					}					
					// Moves past the current '[' so the next dimension is searched.
					start++;
				} else {
					done = true;
				}
			}
			
			return name;
		}
	}
}
