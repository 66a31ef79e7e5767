/*
 * Contract for a store of named theme objects grouped by type, with typed shortcuts for images,
 * colors and fonts; GetEnumerator walks one type's entries.
 */
using System;
using System.Drawing;

namespace BraviVia.Spezi.Themes
{
	public interface ITheme
	{
		Object GetObject(Type type, string name);
		void SetObject(Type type, string name, Object obj);

		System.Collections.IDictionaryEnumerator GetEnumerator(Type type);
		
		Image GetImage(string name);
		void SetImage(string name, Image image);
		
		Color GetColor(string name);
		void SetColor(string name, Color color);

		Font GetFont(string name);
		void SetFont(string name, Font font);
	}
}
