/*
 * Calls Module's initialize and terminate routines, printing any exception to the console and
 * returning 1 on failure and 0 otherwise, so callers never see it thrown.
 */
using System;

namespace BraviVia.MediaTag {
    public class ManagedWrapper {
        public static int minitialize() {
            int ret = 0;
            try {
                Module.__crt_dll_initialize();
            }
            catch (Exception e) {
                Console.WriteLine(e);
                ret = 1;
            }
            return ret;
        }
        public static int mterminate() {
            int ret = 0;
            try {
                Module.__crt_dll_terminate();
            }
            catch (Exception e) {
                Console.WriteLine(e);
                ret = 1;
            }
            return ret;
        }
    }
}
