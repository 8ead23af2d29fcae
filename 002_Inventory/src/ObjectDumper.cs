/*
 * Writes a readable text dump of an object graph to a TextWriter, Console.Out by default. Each
 * public Write call creates a dumper that holds the depth limit. WriteObject prints simple values
 * on their own line and walks enumerables item by item. For other objects it prints the public
 * fields and properties on one line, then recurses into reference-typed members while the nesting
 * level is below the depth. pos tracks the column for tab alignment, and level tracks the
 * indentation.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;

public class ObjectDumper
{
	private TextWriter writer;
	private int pos;
	private int level;
	private int depth;
	
	private ObjectDumper(int depth)
	{
		this.depth = depth;
	}
	
	/// <summary>
	/// Depth 0 prints only the top object; its object and collection members show as "{ }" or "..."
	/// and are not expanded.
	/// </summary>
	public static void Write(object element)
	{
		Write(element, 0);
	}
	
	public static void Write(object element, int depth)
	{
		Write(element, depth, Console.Out);
	}
	
	public static void Write(object element, int depth, TextWriter log)
	{
		ObjectDumper dumper = new ObjectDumper(depth);
		dumper.writer = log;
		dumper.WriteObject(null, element);
	}
	
	private void Write(string s)
	{
		if (s != null)
		{
			writer.Write(s);
			pos += s.Length;
		}
	}
	
	/// <summary>
	/// Writes straight to the writer, so the indent is not counted in pos and tab stops are
	/// measured from where the indent ends.
	/// </summary>
	private void WriteIndent()
	{
		for (int i = 0; i < level; i++) writer.Write("  ");
	}
	
	private void WriteLine()
	{
		writer.WriteLine();
		pos = 0;
	}
	
	/// <summary>
	/// Pads to the next multiple of 8 after at least two spaces: from pos 5 it writes two spaces to
	/// reach 7, then one more to reach 8.
	/// </summary>
	private void WriteTab()
	{
		Write("  ");
		while (pos % 8 != 0) Write(" ");
	}
	
	private void WriteObject(string prefix, object element)
	{
		if (element == null || element is ValueType || element is string)
		{
			WriteIndent();
			Write(prefix);
			WriteValue(element);
			WriteLine();
		}
		else
		{
			IEnumerable enumerableElement = element as IEnumerable;
			if (enumerableElement != null)
			{
				foreach (object item in enumerableElement)
				{
					// Nested collections get a "..." marker and are expanded one level deeper only
					// while level is below depth; strings are enumerable but are printed as
					// values.
					if (item is IEnumerable && !(item is string))
					{
						WriteIndent();
						Write(prefix);
						Write("...");
						WriteLine();
						if (level < depth)
						{
							level++;
							WriteObject(prefix, item);
							level--;
						}
					}
					else
					{
						WriteObject(prefix, item);
					}
				}
			}
			else
			{
				MemberInfo[] members = element.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance);
				WriteIndent();
				Write(prefix);
				bool propWritten = false;
				foreach (MemberInfo m in members)
				{
					FieldInfo f = m as FieldInfo;
					PropertyInfo p = m as PropertyInfo;
					if (f != null || p != null)
					{
						if (propWritten)
						{
							WriteTab();
						} 
						else 
						{
							propWritten = true;
						}
						Write(m.Name);
						Write("=");
						Type t = f != null ? f.FieldType : p.PropertyType;
						// Only value types and strings are printed inline; other members show
						// "..." or "{ }" here and are expanded in the second pass.
						if (t.IsValueType || t == typeof(string))
						{
							WriteValue(f != null ? f.GetValue(element) : p.GetValue(element, null));
						}
						else 
						{
							if (typeof(IEnumerable).IsAssignableFrom(t))
							{
								Write("...");
							}
							else 
							{
								Write("{ }");
							}
						}
					}
				}
				if (propWritten) {
					WriteLine();
				}
				if (level < depth)
				{
					foreach (MemberInfo m in members)
					{
						FieldInfo f = m as FieldInfo;
						PropertyInfo p = m as PropertyInfo;
						if (f != null || p != null)
						{
							Type t = f != null ? f.FieldType : p.PropertyType;
							if (!(t.IsValueType || t == typeof(string)))
							{
								object value = f != null ? f.GetValue(element) : p.GetValue(element, null);
								if (value != null)
								{
									level++;
									// Null members are skipped; each child is prefixed with its
									// member name and indented one level.
									WriteObject(m.Name + ": ", value);
									level--;
								}
							}
						}
					}
				}
			}
		}
	}
	
	private void WriteValue(object o)
	{
		if (o == null)
		{
			Write("null");
		}
		else if (o is DateTime)
		{
			Write(((DateTime)o).ToShortDateString());
		}
		else if (o is ValueType || o is string)
		{
			Write(o.ToString());
		}
		else if (o is IEnumerable)
		{
			Write("...");
		}
		else 
		{
			Write("{ }");
		}
	}
}
