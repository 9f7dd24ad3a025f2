/*
 * Reads pipe-separated records from users.txt beside the executable and writes them to
 * users(new).txt with the third field replaced by "---". The first 28 fields of each line go
 * through a string matrix. If the input cannot be read, the error is printed and the program exits
 * after Enter.
 */
using System;
using System.IO;
using System.Text;

namespace PassRemover
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Сколько всего пользователей?");
            int userQuantity = Convert.ToInt32(Console.ReadLine());
            string[,] Users = new string[userQuantity,30];
            char[] separator = { '|' };
            string[] lines = new string[0];
            string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string ReadyString = "";
            try { lines = File.ReadAllLines(BaseDirectory + "users.txt", Encoding.UTF8); }
            catch (Exception ex)
            { Console.WriteLine(ex.Message); Console.ReadLine(); Environment.Exit(0); }
            Console.WriteLine("Ждите...");
            // A file with more lines than the number entered gets a matrix of its own size.
            if (lines.Length > userQuantity) Users = new string[lines.Length, 30];
            for (int i = 0; i < lines.Length; i++)
            {
                // Each line must hold at least 28 fields or the indexing throws, and fields past
                // index 27 are dropped.
                for (int j = 0; j < 28; j++)
                Users[i,j] = lines[i].Split(separator)[j];
            }
            for (int i = 0; i < lines.Length; i++)
            {
                for (int j = 0; j < 28; j++)
                {
                    // Field 27 ends the record without a trailing pipe, so the output keeps 28
                    // fields.
                    if (j != 2 && j != 27) ReadyString = ReadyString + Users[i, j] + "|";
                    else if (j == 2) ReadyString += "---|"; else ReadyString += Users[i, j];
                }
                // Every record ends with CRLF, the last one included.
                ReadyString += "\r\n";
            }
            File.WriteAllText(BaseDirectory + "users(new).txt", ReadyString, Encoding.UTF8);
        }
    }
}
