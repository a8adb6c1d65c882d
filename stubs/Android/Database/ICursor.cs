// Stand-in for Android.Database.ICursor: the rows a content query returns.
using System;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();

        int GetColumnIndex(string columnName);

        string GetString(int columnIndex);
    }
}
