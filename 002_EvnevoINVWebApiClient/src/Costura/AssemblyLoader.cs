using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
    internal static class AssemblyLoader
    {
        static object nullCacheLock = new object();

        static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();

        static Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        static int isAttached;

        static AssemblyLoader()
        {
            assemblyNames.Add("bouncycastle.cryptography", "costura.bouncycastle.cryptography.dll.compressed");
            assemblyNames.Add("costura", "costura.costura.dll.compressed");
            symbolNames.Add("costura", "costura.costura.pdb.compressed");
            assemblyNames.Add("interop.networklist", "costura.interop.networklist.dll.compressed");
            assemblyNames.Add("mimekit", "costura.mimekit.dll.compressed");
            symbolNames.Add("mimekit", "costura.mimekit.pdb.compressed");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.compressed");
            assemblyNames.Add("evnevo.passprotect2", "costura.evnevo.passprotect2.dll.compressed");
            assemblyNames.Add("stdole", "costura.stdole.dll.compressed");
            assemblyNames.Add("system.buffers", "costura.system.buffers.dll.compressed");
            assemblyNames.Add("system.memory", "costura.system.memory.dll.compressed");
            assemblyNames.Add("system.numerics.vectors", "costura.system.numerics.vectors.dll.compressed");
            assemblyNames.Add("system.runtime.compilerservices.unsafe", "costura.system.runtime.compilerservices.unsafe.dll.compressed");
        }

        static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return string.Empty;
            }

            return culture.Name;
        }

        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;
            var assemblies = currentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo),
                        StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        static string GetAssemblyResourceName(AssemblyName requestedAssemblyName)
        {
            var resourceName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null &&
                !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                resourceName = (CultureToString(requestedAssemblyName.CultureInfo) + "." + resourceName).ToLowerInvariant();
            }

            return resourceName;
        }
#if (!NET35)
        static void CopyTo(Stream source, Stream destination)
        {
            var array = new byte[81920];
            int count;
            while ((count = source.Read(array, 0, array.Length)) != 0)
            {
                destination.Write(array, 0, count);
            }
        }
#endif

        static Stream LoadStream(string fullName)
        {
#if (!NET35)
            var executingAssembly = Assembly.GetExecutingAssembly();
            if (fullName.EndsWith(".compressed"))
            {
                using (var compressedStream = executingAssembly.GetManifestResourceStream(fullName))
                using (var deflateStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
                {
                    var memStream = new MemoryStream();
                    CopyTo(deflateStream, memStream);
                    memStream.Position = 0;

                    return memStream;
                }
            }
#endif

            return executingAssembly.GetManifestResourceStream(fullName);
        }

        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;
            if (resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var resourceName = GetAssemblyResourceName(requestedAssemblyName);

            byte[] assemblyBytes;
            using (var assemblyStream = LoadStream(assemblyNames, resourceName))
            {
                if (assemblyStream == null)
                {
                    return null;
                }

                assemblyBytes = ReadStream(assemblyStream);
            }

            using (var symbolsStream = LoadStream(symbolNames, resourceName))
            {
                if (symbolsStream != null)
                {
                    var symbolsBytes = ReadStream(symbolsStream);
#if NETCF
                    throw new NotSupportedException("Loading from byte array not supported on NETCF.");
#else
                    return Assembly.Load(assemblyBytes, symbolsBytes);
#endif
                }
            }

            return Assembly.Load(assemblyBytes);
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            var requestedAssemblyName = e.Name;
            var requestedAssembly = new AssemblyName(requestedAssemblyName);

            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(requestedAssemblyName))
                {
                    return null;
                }
            }

            var existingAssembly = ReadExistingAssembly(requestedAssembly);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssembly);

            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    nullCache[requestedAssemblyName] = true;
                }

#if !NETCF
                if ((requestedAssembly.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    assembly = Assembly.Load(requestedAssembly);
                }
#endif
            }

            return assembly;
        }

        public static void Attach(bool subscribe)

        {
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            if (subscribe)
            {
                AppDomain.CurrentDomain.AssemblyResolve +=ResolveAssembly;
            }
        }
    }
}
