/*
 * Reads LDIF-style text into attributes, rejects input that may not be used, and reports which
 * attributes are on a warning list. Carriage returns are removed and the text is split into lines.
 * Lines starting with a space continue the previous entry, and lines starting with '#' become
 * comment entries. Each entry is checked against a regex, and every entry, comments included, is
 * appended to originalData, so ToString can write the text back out. originalData is never
 * cleared, so repeated Parse calls add to it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using Gui.Utils.errors;

namespace Gui.Utils {
	public class LDIFParser {
		/// <summary>
		/// Warning names are lowercased here and compared against lowercased attribute names, so
		/// the match ignores case.
		/// </summary>
		public LDIFParser(params string[] attributes) : this((IEnumerable<string>)attributes) { }
		private List<string> warningAttributes = new List<string>();
		private List<KeyValuePair<string, LDIFAttribute>> originalData = new List<KeyValuePair<string, LDIFAttribute>>();
		public LDIFParser(IEnumerable<string> attributes) {
			foreach(string str in attributes) {
				warningAttributes.Add(str.ToLower());
			}
		}
		public List<KeyValuePair<string, LDIFAttribute>> Attributes {
			get {
				// Excludes comment entries; each key is the parsed attribute name.
				return originalData.Where((attr) => !attr.Value.IsComment).ToList();
			}
		}
		public void Remove(KeyValuePair<string, LDIFAttribute> toRemove) {
			// KeyValuePair equality compares the key and the attribute reference, so the pair must
			// come from Attributes or originalData.
			originalData.Remove(toRemove);
		}
		public List<String> Parse(string text) {
			return Parse(text, null);
		}
		/// <summary>
		/// Returns the warning-listed attribute names with their original casing, one per
		/// occurrence. An exception can stop parsing partway, and entries read before that point
		/// stay in originalData.
		/// </summary>
		public List<String> Parse(string text, List<String> lstSelectedSecurityGroups) {
			List<String> toReturn = new List<String>();
			// Any attribute named dn or distinguishedname, in any case, is rejected.
			List<String> lstInvalidAttributeNames = new List<String>(new string[] { "dn", "distinguishedname" });
			
			readAttributes(text, (attr) => {
				//make sure this ISN'T a DN attribute
				if (lstInvalidAttributeNames.Contains(attr.Name.ToLower())) {
					throw new TextParsingException(ScsStrings.Properties.Localised.Invalid_attribute_ + attr.Name.ToString());
				}
				if (attr.Name.ToLower().Equals("memberof") && lstSelectedSecurityGroups != null) {
					// A memberOf value that matches, ignoring case, a group in the given list is
					// rejected as a duplicate.
					if (lstSelectedSecurityGroups.Select((string x) => x.ToLower()).Contains(attr.TextValue.ToLower())) {
						throw new TextParsingException(ScsStrings.Properties.Localised.Duplicate_security_group);
					}
				}
				//if the attribute is version then don't add to the list for warnings
				if (attr.Name.ToLower().Equals("version")) {
					return;
				}
				if (warningAttributes.Contains(attr.Name.ToLower())) {
					toReturn.Add(attr.Name);
				}
			});
			return toReturn;
		}
		public override string ToString() {
			string toReturn = "";
			foreach(KeyValuePair<string,LDIFAttribute> attr in originalData) {
				toReturn = toReturn + attr.Value.ToLDIF() + Environment.NewLine;
			}
			return toReturn;
		}
		private void readAttributes(string text, Action<LDIFAttribute> attributeMuncher) {
			if (text == null) {
				text = "";
			}
			// A null input is treated as empty and yields no entries.
			IEnumerable<LDIFAttribute> attributes = getUnfoldedLines(text.Replace("\r", "").Split(new char[] { '\n' }));
			int currentLine = 1;
			foreach (LDIFAttribute ldifAttr in attributes) {
				if (!ldifAttr.TryParse()) {
					throw new TextParsingException(ScsStrings.Properties.Localised.Invalid_input_on_line_ + currentLine);
				}
				originalData.Add(new KeyValuePair<string, LDIFAttribute>(ldifAttr.Name, ldifAttr));
				// Adds the physical lines of each entry, including its continuation lines, to the
				// line counter used in error messages.
				currentLine += ldifAttr.LineCount;
				if (!ldifAttr.IsComment) {
					attributeMuncher(ldifAttr);
				}
			}
		}
		private IEnumerable<LDIFAttribute> getUnfoldedLines(IEnumerable<string> lines) {
			int currentLine = 0;
			List<LDIFAttribute> outputList = new List<LDIFAttribute>();
			LDIFAttribute currentObject = null;
			foreach(string line in lines) {
				currentLine++;
				if (line.Length < 1) {
					continue;
				}
				if (line[0] == '#') {
					// comment line
					outputList.Add(currentObject = LDIFAttribute.Comment(line.Substring(1)));
				} else if (line[0] == ' ') {
					// line continuation
					if (currentObject == null) {
						throw new TextParsingException(ScsStrings.Properties.Localised.Invalid_input_on_line_ + currentLine);
					}

					if (line.Trim().Length < 1) {
						throw new TextParsingException(ScsStrings.Properties.Localised.Invalid_input_on_line_ + currentLine);
					}
					// The single leading space is dropped, so continuation text joins directly
					// onto the line before it.
					currentObject.AddLine(line.Substring(1));
				} else {
					// proper attribute definition line
					outputList.Add(currentObject = new LDIFAttribute(line));
				}
			}
			return outputList;
		}
	}
	public class LDIFAttribute {
		/// <summary>
		/// Physical lines of the entry, without '#' or the continuation space; lines[0] is the
		/// first line.
		/// </summary>
		private List<string> lines = new List<string>();
		public LDIFAttribute() { }

		public LDIFAttribute(string firstLine) {
			AddLine(firstLine);
		}
		public void AddLine(string line) {
			lines.Add(line);
		}
		public bool IsComment { get; set; }
		public string Name { get; set; }
		public string TextValue { get; set; }
		public string BinaryValue { get; set; }
		public bool IsBinary { get; set; }
		public int LineCount { get{ return lines.Count; } }
		public override string ToString() {
			// Joins the lines with no separator to rebuild the unfolded value. For example, ["cn:
			// Jo", "hn"] gives "cn: John".
			return string.Join("", lines.ToArray());
		}
		public string ToLDIF() {
			// Folds the entry back into LDIF, adding '#' for comments and a leading space on each
			// continuation. For example, ["cn: Jo", "hn"] becomes "cn: Jo", a newline, then " hn".
			string toReturn = ((IsComment) ? "#" : "") + lines[0];
			foreach(string line in lines.GetRange(1,lines.Count-1)) {
				toReturn = toReturn + Environment.NewLine + " " + line;
			}
			return toReturn;
		}
		public bool TryParse() {
			if (IsComment) {
				return true;
			}
			string temp = ToString();
			// A lone "-" is reported as a parse failure.
			if (temp.Equals("-")) {
				return false;
			}
			// A single colon is followed by a text value and a double colon by a base64 value; a
			// trailing '#' remark is allowed.
			Match m = Regex.Match(temp, @"^(?<attrtype>(?:\d+(?:\.\d+)?|[a-zA-Z][a-zA-Z0-9-]*))(?<attropt>(?:;[a-zA-Z0-9-]+)*):(?:\s*(?<attrtextval>(?:[\x01-\x09\x0B-\x0C\x0E-\x1F\x21-\x39\x3B\x3D-\x7F][\x01-\x09\x0B-\x0C\x0E-\x7F]*)?)|:\s*(?<attrb64val>[+=/0-9a-zA-Z]*))\s*(#.*)?$");
			if (!m.Success) {
				return false;
			}
			Name = m.Groups["attrtype"].Value;
			TextValue = m.Groups["attrtextval"].Value;
			BinaryValue = m.Groups["attrb64val"].Value;
			// IsBinary is also true for an attribute whose text value is empty, such as "cn:".
			IsBinary = TextValue.Length < 1;
			return true;
		}
		public static LDIFAttribute Comment(string commentText) {
			LDIFAttribute toReturn = new LDIFAttribute(commentText);
			toReturn.IsComment = true;
			return toReturn;
		}
	}
}
