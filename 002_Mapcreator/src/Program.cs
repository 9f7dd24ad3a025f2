/*
 * Builds an HTML image map that places forum users on a map by their home town. It reads three
 * line-based files from the program's folder: user records and forum post records, both split on
 * '|', and a town list in which each name line is followed by that town's coordinates line. Each
 * user's posts are counted by matching the post author field to the user's name, and every town
 * gets an area element titled with the active users living there. Towns given by users that are
 * absent from the town list are gathered into need_towns.txt, and the page goes to map/index.html.
 * The static town array is filled in Main before anything reads it.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Net;
namespace Map_creator
{
    class Program
    {
        /// <summary>
        /// Even indices hold town names, and each is followed at the next index by the coordinates
        /// string that goes straight into an area's coords attribute.
        /// </summary>
        static string[] city;
        /// <summary>
        /// Steps by two so only name lines are compared, and returns the line after the first name
        /// that matches regardless of case; towns of two characters or fewer, or no match, give
        /// "FAIL".
        /// </summary>
        static string searchCity(string town)
        {
            if (town.Length >2)
            {
                int i = 0;
                while (i != city.Length)
                {
                    if (compares(city[i], town)) return city[i + 1];
                    i += 2;
                }
                return "FAIL";
            }
            else return "FAIL";
        }

        /// <summary>
        /// Compares case-insensitively by lowering both sides, so neither argument may be null.
        /// </summary>
        static bool compares(string a, string b)
        {
            if (a.ToLower() == b.ToLower()) return true;
            else return false;
        }

        static void Main(string[] args)
        {
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
            string path = AppDomain.CurrentDomain.BaseDirectory;
            string[] us = new string[] { }; string[] fo = new string[] { };
            // Any failure reading one of the three files prints the message, waits for Enter and
            // ends the process, so the code below always runs with city loaded.
            try
            {
                 us = File.ReadAllLines(path + "users.txt", Encoding.UTF8);
                 fo = File.ReadAllLines(path + "forump.txt", Encoding.UTF8);
                 city = File.ReadAllLines(path + "all_towns.txt", Encoding.UTF8);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.ReadLine();
                Environment.Exit(0);
            }
            // The program stops here only when all three files have no lines at all.
            if (us.Length == 0 && fo.Length == 0 && city.Length == 0)
            {
                Console.WriteLine("users.txt, forump.txt, all_towns.txt пустые! Так нельзя :(");
                Console.ReadLine();
                Environment.Exit(0);
            }
            // One row per user holding the first 28 fields, so every user line needs at least 28;
            // column 0 is the name matched against post authors and column 12 is the town.
            string[,] userstats = new string[us.Length, 30]; 
            string[] users_forum = new string[fo.Length + 1];
            char[] separator = new char[1]{'|'};
            int[] postcount = new int[us.Length];
            int posts = 0; bool show_html = false;
            for (int u = 0; u < fo.Length; u++)
            {
                // Field 6 of each post line is its author, so post lines need at least seven
                // fields.
                users_forum[u] = fo[u].Split(separator)[6];
            }
            // The answer must be an integer; only users with more posts than this reach the map.
            Console.WriteLine("Выбрать пользователей, колличество сообщений которых более чем:"); int post_threshold = Convert.ToInt32(Console.ReadLine());
            // Only "да", in any letter case, turns on echoing the finished HTML.
            Console.WriteLine("Показать по завершению html код карты? (да/нет)"); if (Console.ReadLine().ToLower() == "да") show_html = true; else show_html = false;
            Console.WriteLine("Понеслася! \r\n1) Заполнение матрицы с информацией о пользователях... ");
            for (int i = 0; i < us.Length; i++)
            {
                for (int j = 0; j < 28; j++)
                {
                    userstats[i, j] = us[i].Split(separator)[j]; // i - пользователь, j - нужная ячейка в этом пользователе.
                }
            }
            Console.WriteLine("2) Подсчет колличества сообщений, ждите...");
            for (int i = 0; i < us.Length; i++)
            {
                for (int j = 0; j < fo.Length; j++)
                {
                    // Counting stops once the count passes the threshold, so postcount holds at
                    // most post_threshold + 1. It only has to show whether the user is over the
                    // limit, not the exact total.
                    if (users_forum[j] == userstats[i, 0]) { posts++; if (posts > post_threshold) break; }
                }
                postcount[i] = posts;
                posts = 0;
            }
            Console.WriteLine("3) Распределение пользователей по городам...");
            // drag.css, drag.js and map.jpg are relative references, so they must sit beside
            // index.html in the map folder.
            string save_info = "<html>\r\n<title>Карта</title>\r\n<body>\r\n";
            string not_coords = "";
            save_info += "<link rel=\"stylesheet\" href=\"drag.css\" type=\"text/css\" />\r\n";
            save_info += "<script language=\"JavaScript\" type=\"text/javascript\" src=\"drag.js\"></script>\r\n";
            save_info += "<img src=\"map.jpg\" border=\"0\" usemap=\"#Map\" class=\"drag\" style=\"cursor: move;\"/>\r\n";
            save_info += "<map name=\"Map\">\r\n";
            string town_users = "";
            // Visits name lines only, so areas follow town-list order and a town appears only when
            // at least one qualifying user lives there.
            for (int i = 0; i < city.Length; i += 2)
			{
			    for (int j = 0; j < us.Length; j++)
			    {
			        // Towns of two characters or fewer count as not filled in and are skipped, and
			        // only users with more posts than the entered number go on the map.
			        if (userstats[j, 12].Length > 2 && postcount[j] > post_threshold)
			        {
			            if(compares(city[i],userstats[j,12])) town_users += userstats[j,0]+" ,";
			        }
			    }
			    // Names are appended as "name ,", so cutting two characters drops the trailing
			    // separator: "ann ,bob ," becomes "ann ,bob". Coordinates and titles are
			    // HTML-encoded so a quote cannot end the attribute early.
			    if (town_users.Length > 2) { town_users = town_users.Substring(0, town_users.Length - 2);
                save_info += "<area shape=\"circle\" coords=\"" + WebUtility.HtmlEncode(city[i + 1]) + "\" title=\"" + WebUtility.HtmlEncode(town_users) + "\" >\r\n"; town_users = ""; }
            }
            //Проверка города
			int count_not_city_int = 0;
			// This pass uses any user with at least one post, not the threshold. With six
			// town-list lines, (6 + 1) / 2 is 3 names, so a town that misses all three reaches 3
			// and is listed.
			for (int i = 0; i < us.Length; i++)
			{
                for (int j = 0; j < city.Length; j += 2)
                {
                    if (postcount[i] > 0 && userstats[i,12].Length > 2)
                    {
                        if (compares(userstats[i, 12], city[j])) break;
                        else count_not_city_int++;
                    }
                }
                // The user's town is unknown only when every town name missed, meaning the count
                // equals the number of town names. The Contains check on whole lines keeps the list
                // from repeating a town.
                if (postcount[i] > 0 && userstats[i,12].Length > 2 && count_not_city_int == (city.Length + 1) / 2 && !("\r\n" + not_coords).Contains("\r\n" + userstats[i,12] + "\r\n")) not_coords += userstats[i, 12]+"\r\n";
                // Resets so the next user's miss count starts at zero.
                count_not_city_int = 0;
            }
            save_info += "</map>\r\n</body>\r\n</html>";
            Console.WriteLine("Готово! (map/index.html)");
            if(show_html) { Console.ForegroundColor = ConsoleColor.White; Console.WriteLine("\r\n"+save_info+"\r\n"); Console.ForegroundColor = ConsoleColor.Gray; }
            Console.WriteLine("Требуются города (need_towns.txt): \r\n" + not_coords);
            // Holds one unknown town per line, in the order users were read, and replaces the file
            // on each run.
            File.WriteAllText(path + "need_towns.txt", not_coords, Encoding.UTF8);
            // The map folder must already exist, since WriteAllText does not create directories.
            File.WriteAllText(Path.Combine(path, "map", "index.html"), save_info + "\r\n<!-- Генератор карт от shadowfox --!>\r\n<!-- Карту оформил riverstone --!>", Encoding.UTF8);
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine("Программу сделали: shadowfox, riverstone. (C) 2011");
            Console.ReadLine();
        }
    }
}
