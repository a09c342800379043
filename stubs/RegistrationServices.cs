// Stand-in for the CLR's COM registration, which Mono leaves unimplemented. It is compiled into the
// DLL off Windows, where it hides the framework's type, and writes or removes the keys that COM
// interop registration makes in Registry.ClassesRoot (Mono keeps a file-backed registry).
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;

namespace System.Runtime.InteropServices
{
    public class RegistrationServices
    {
        /// <summary>
        /// The framework's RegisterAssembly returns a bool and also calls any [ComRegisterFunction]
        /// methods; this one returns nothing and calls no such method.
        /// </summary>
        public void RegisterAssembly(Assembly assembly, AssemblyRegistrationFlags flags)
        {
            foreach (Type type in ComClasses(assembly))
            {
                string clsid = Marshal.GenerateGuidForType(type).ToString("B").ToUpperInvariant();
                string progId = Marshal.GenerateProgIdForType(type);
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("CLSID\\" + clsid))
                using (RegistryKey server = key.CreateSubKey("InprocServer32"))
                using (RegistryKey progIdKey = Registry.ClassesRoot.CreateSubKey(progId + "\\CLSID"))
                {
                    key.SetValue("", type.FullName);
                    key.CreateSubKey("ProgId").SetValue("", progId);
                    server.SetValue("", "mscoree.dll");
                    server.SetValue("ThreadingModel", "Both");
                    server.SetValue("Class", type.FullName);
                    server.SetValue("Assembly", assembly.FullName);
                    server.SetValue("RuntimeVersion", assembly.ImageRuntimeVersion);
                    if ((flags & AssemblyRegistrationFlags.SetCodeBase) != 0)
                    {
                        server.SetValue("CodeBase", assembly.CodeBase);
                    }
                    progIdKey.SetValue("", clsid);
                }
            }
        }

        public void UnregisterAssembly(Assembly assembly)
        {
            foreach (Type type in ComClasses(assembly))
            {
                Registry.ClassesRoot.DeleteSubKeyTree("CLSID\\" + Marshal.GenerateGuidForType(type).ToString("B").ToUpperInvariant(), false);
                Registry.ClassesRoot.DeleteSubKeyTree(Marshal.GenerateProgIdForType(type), false);
            }
        }

        // Public, concrete, COM-visible classes with a public default constructor and a [Guid].
        static IEnumerable<Type> ComClasses(Assembly assembly)
        {
            foreach (Type type in assembly.GetTypes())
            {
                ComVisibleAttribute visible = (ComVisibleAttribute)Attribute.GetCustomAttribute(type, typeof(ComVisibleAttribute))
                    ?? (ComVisibleAttribute)Attribute.GetCustomAttribute(assembly, typeof(ComVisibleAttribute));
                // This requires a [Guid]; the framework also registers COM-visible classes that
                // have none, under a generated GUID.
                if (type.IsClass && type.IsPublic && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null
                    && type.IsDefined(typeof(GuidAttribute), false) && (visible == null || visible.Value))
                {
                    yield return type;
                }
            }
        }
    }
}
