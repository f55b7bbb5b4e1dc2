/*
 * Declares access to the app's current and previous log files.
 */
namespace TelriZa.Common
{
    public interface ILogFileManager
    {
        string LogFileName { get; }

        byte[] ReadLogFile();

        byte[] ReadPreviousLogFile();

        void DeleteLogFile();
    }
}
