using System;
namespace IXSALIA.Library.Utils.Security {
	/// <summary>
	/// Gives an enum value a readable description of the function it stands for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class FunctionDescribableEnumAttribute : Attribute {
		public string Description { get; set; }
	}
}
