/*
 * The static constructor hooks resource and assembly resolve handlers on the current AppDomain. It
 * then loads an assembly whose name it reads from the executing assembly, and keeps the result in
 * a static field.
 */
using System;
using System.Reflection;

namespace ClientProtection
{
	internal sealed partial class EmbeddedAssemblyLoader
	{
		private static readonly System.Reflection.Assembly embeddedAssembly;

		static EmbeddedAssemblyLoader()
		{
			// Both handlers are registered before Assembly.Load, so a resolve raised during that
			// load can already be answered.
			System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(EmbeddedAssemblyLoader.OnResourceResolve);
			System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(EmbeddedAssemblyLoader.OnAssemblyResolve);
			System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			string assemblyName = EmbeddedAssemblyLoader.ReadEmbeddedAssemblyName(executingAssembly);
			EmbeddedAssemblyLoader.embeddedAssembly = System.Reflection.Assembly.Load(assemblyName);
		}
	}
}
