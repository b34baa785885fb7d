/*
 * Constant addresses of social pages. Because they are const, each calling assembly gets a copy at
 * compile time, so a changed value only takes effect once those assemblies are rebuilt.
 */
namespace BrameVel.WinFormGui.Helpers
{
	public static class SocialURL
	{
		public const string TwitterUrl = "https://twitter.example/exampleapp";
		public const string GooglePlusUrl = "https://plus.example/collection/exampleapp";
		public const string FacebookEN = "https://facebook.example/ExampleApp/";
		public const string FacebookIT = "https://facebook.example/ExampleApp.it/";
	}
}
