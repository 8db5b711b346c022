/*
 * Static state shared by the bulk-import code: the chosen file, a running flag, the messages table
 * and the selected indices.
 */
using System.Windows.Forms;
using System.Data;

namespace DALTELIX.SMM
{
    public static class UtilBulkImport
    {
        public static string fileName = null;

        public static bool executing = false;
        public static DataTable messages = null;
        public static int? domainSelectedIndex = null;
        public static int? importOptionSelectedIndex = null;
    }
}
