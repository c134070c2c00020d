// Stands in for the Unity engine's prefabs on placeholders: what the code that asks a placeholder for a part does with the answer, read from its own call site.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
	/// <summary>
	/// A placeholder has no prefab behind it to say which parts it holds, so it answers as the code
	/// that asks expects: the call site (the first frame outside the engine stand-in, or outside the
	/// plug-in stand-in's method that asks) is read at the instruction after the call. It tells
	/// whether the answer is only tested against null (`if (!go.GetComponent&lt;T&gt;())`), and
	/// to which class it is cast (`as UIButton`, also through a local loaded again at once).
	/// Without debug IL offsets nothing is read.
	/// </summary>
	internal static class CallSite
	{
		private const byte Call = 0x28, CallVirt = 0x6F, LdNull = 0x14, CastClass = 0x74, IsInst = 0x75;
		private const byte Nop = 0x00, LdLoc0 = 0x06, StLoc0 = 0x0A, LdLocS = 0x11, StLocS = 0x13;

		/// <summary>True when the caller only tests the answer against null at once.</summary>
		internal static bool IsPresenceTest()
		{
			MethodBase method;
			byte[] il;
			int next = NextInstruction(typeof(CallSite).Assembly, out method, out il);
			if (next < 0) return false;
			if (il[next] == LdNull && next + 6 <= il.Length && il[next + 1] == Call) next++;
			else if (il[next] != Call || next + 5 > il.Length) return false;
			MethodBase test = Resolve(method, BitConverter.ToInt32(il, next + 1));
			return test != null && test.DeclaringType == typeof(Object) && (test.Name == "op_Implicit" || test.Name == "op_Equality" || test.Name == "op_Inequality");
		}

		/// <summary>The class, of baseType's kind, that the caller of a method of `asker`'s assembly casts its answer to, or null.</summary>
		internal static Type CastTarget(Assembly asker, Type baseType)
		{
			MethodBase method;
			byte[] il;
			int next = LoadedAgain(NextInstruction(asker, out method, out il), il);
			if (next < 0 || (il[next] != CastClass && il[next] != IsInst) || next + 5 > il.Length) return null;
			Type target;
			try
			{
				target = method.Module.ResolveType(BitConverter.ToInt32(il, next + 1), GenericArgs(method.DeclaringType), GenericArgs(method));
			}
			catch (ArgumentException)
			{
				return null;
			}
			return baseType.IsAssignableFrom(target) && !target.IsAbstract ? target : null;
		}

		/// <summary>
		/// Past an answer stored in a local and loaded again at once (`T x = Ask(); U y = x as U;`), the
		/// instruction after the load; else `at` itself.
		/// </summary>
		private static int LoadedAgain(int at, byte[] il)
		{
			if (at < 0) return at;
			int local, after;
			if (il[at] >= StLoc0 && il[at] <= StLoc0 + 3) { local = il[at] - StLoc0; after = at + 1; }
			else if (il[at] == StLocS && at + 1 < il.Length) { local = il[at + 1]; after = at + 2; }
			else return at;
			while (after < il.Length && il[after] == Nop) after++;
			if (after < il.Length && il[after] == LdLoc0 + local && local < 4) return after + 1;
			if (after + 1 < il.Length && il[after] == LdLocS && il[after + 1] == local) return after + 2;
			return at;
		}

		/// <summary>
		/// Offset of the instruction after the call in the first frame outside `inside`, or -1. The frame's
		/// IL offset is where its statement starts; the call is the first one to the method it called.
		/// </summary>
		private static int NextInstruction(Assembly inside, out MethodBase method, out byte[] il)
		{
			method = null;
			il = null;
			StackTrace trace = new StackTrace(1, false);
			MethodBase callee = null;
			for (int i = 0; i < trace.FrameCount; i++)
			{
				StackFrame frame = trace.GetFrame(i);
				MethodBase m = frame.GetMethod();
				if (m == null || m.DeclaringType == null) return -1;
				Assembly a = m.DeclaringType.Assembly;
				if (a == inside || a == typeof(CallSite).Assembly)
				{
					callee = m;
					continue;
				}
				il = m.GetMethodBody()?.GetILAsByteArray();
				method = m;
				int offset = frame.GetILOffset();
				if (il == null || callee == null || offset < 0) return -1;
				for (int at = offset; at + 5 < il.Length && at < offset + 64; at++)
				{
					if (il[at] != Call && il[at] != CallVirt) continue;
					MethodBase called = Resolve(m, BitConverter.ToInt32(il, at + 1));
					if (called != null && called.Module == callee.Module && called.MetadataToken == callee.MetadataToken) return at + 5;
				}
				return -1;
			}
			return -1;
		}

		private static MethodBase Resolve(MethodBase method, int token)
		{
			try
			{
				return method.Module.ResolveMethod(token, GenericArgs(method.DeclaringType), GenericArgs(method));
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		private static Type[] GenericArgs(MemberInfo member)
		{
			if (member is Type t && t.IsGenericType) return t.GetGenericArguments();
			if (member is MethodInfo m && m.IsGenericMethod) return m.GetGenericArguments();
			return null;
		}
	}
}
