/*
 * Holds a shared list of forms, and appends debug lines such as "date time [type] message" to
 * debug.log in the program's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Obsalin;

public static class App
{
    public static List<Form> TranslateForms { get; } = new List<Form>();

    public static void Debug(string message, string type)
    {
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "debug.log"),
            $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{type}] {message}{Environment.NewLine}");
    }
}
