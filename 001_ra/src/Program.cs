/*
 * Registers or unregisters a .NET assembly for COM via RegistrationServices, reporting only
 * through its exit code: 0 on success, 1 on a wrong argument count or any exception.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ra {
    internal class Program {

        private static int Main(string[] args) {
            if (args.Length != 2) {
                return 1;
            }

            // Any first argument other than /register, in any letter case, selects unregistration.
            bool register = args[0].ToLower() == "/register";
            string path = args[1].Trim();

            try {
                Assembly assembly = Assembly.LoadFile(path.Trim('"').Trim());
                RegistrationServices registration = new RegistrationServices();

                if (register) {
                    // SetCodeBase records the file's location in the registration so COM can load
                    // the assembly from that path.
                    registration.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase);
                } else {
                    registration.UnregisterAssembly(assembly);
                }
                return 0;
            } catch (Exception) {
                return 1;
            }
        }

    }
}
