using System;
using System.IO;

/// <summary>
/// Starts the game and feeds it commands, one a line, from the file named as the argument or
/// from standard input, until the input ends or a quit command.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameHost host = new GameHost(Console.Out);
        host.Boot();

        TextReader commands = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = commands.ReadLine()) != null)
        {
            if (!host.Run(line))
            {
                break;
            }
        }
    }
}
