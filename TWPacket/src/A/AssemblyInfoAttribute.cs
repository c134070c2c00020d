namespace A {
	/// <summary>
	/// Assembly情報です。
	/// </summary>
	internal class AssemblyInfoAttribute: System.Attribute {
		public AssemblyInfoAttribute(string str) {}
	}
} // namespace A
