using System;

// Reads one command a line until the input ends; see the README for the commands.
public static class Program
{
    public static void Main()
    {
        var game = new Game(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null) game.Command(line);
    }
}
