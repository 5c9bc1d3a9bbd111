// Part of the Android stand-in's host hooks (no Android type): the device's phone book, kept in $HOME/contacts.txt, one
// contact a line: NUMBER;NAME (a user may write it). The contacts app of the host adds to it (Add); the contacts
// provider's number lookup reads it (Find), matching numbers by their digits, as the last digits of one another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Hosting;

public static class PhoneBook
{
    public static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "contacts.txt");

    public static string Normalize(string number) => new string((number ?? "").Where(char.IsDigit).ToArray());

    public static IEnumerable<(int Id, string Number, string Name)> Find(string number)
    {
        var digits = Normalize(number);
        if (digits.Length == 0 || !File.Exists(FilePath))
            yield break;

        var id = 0;
        foreach (var line in File.ReadAllLines(FilePath))
        {
            var parts = line.Split(';', 2);
            var other = Normalize(parts[0]);
            id++;
            if (other.Length > 0 && (other.EndsWith(digits) || digits.EndsWith(other)))
                yield return (id, parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : parts[0].Trim());
        }
    }

    public static void Add(string number, string name)
        => File.AppendAllLines(FilePath, new[] { $"{number};{name}" });
}
