/*
 * Exposes a static RegisterApplication method whose body is empty.
 */
using Microsoft.Win32;
using System.Security.Permissions;

namespace Cymeto.KnowledgeBlocks
{
    public static class RegisterApplicationClass
    {
        public static void RegisterApplication()
        {
        }
    }
}
