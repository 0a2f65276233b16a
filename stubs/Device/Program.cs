// Stand-in for an Android phone (the text device): reads one command a line from stdin and prints the screen after each.
using System;
using System.Text;

Console.OutputEncoding = Encoding.UTF8;
Console.InputEncoding = Encoding.UTF8;
var phone = new Device.Phone(typeof(PricesCheck.Resource).Assembly);
Console.WriteLine(phone.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith("#")) continue;
    if (line == "quit") break;
    Console.WriteLine("> " + line);
    Console.WriteLine(phone.Run(line));
}
