namespace DbModels {
	/// <summary>Represents the language that a span of text represents.</summary>
	/// <remarks>
	/// Values are taken from
	/// http://pygments.org/languages/ and http://www.w3schools.com/tags/att_code_language.asp
	/// </remarks>
	public enum Languages {
		/// <summary>C# programming language.</summary>
		CSharp,
		/// <summary>
		/// Languages has no explicit values, so inserting a member shifts every later ordinal;
		/// append new ones at the end.
		/// </summary>
		XmlDoc,
		JavaScript,
		HTML,
		AspXhtml,
		Boo,
		Coco,
		CSS,
		C,
		Java,
		Patch,
		PowerShell,
		PHP,
		Python,
		TeX,
		TSQL,       // T-SQL
		VB,
		XML,
		MarkDown
	}
}
