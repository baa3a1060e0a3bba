using System;

public static class Program
{
    // Usage: dotnet run --project example [MODE [STAGE] [ai]], then commands on standard input.
    public static void Main(string[] args)
    {
        Host.Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                Host.Execute(line);
            }
            catch (Exception exception)
            {
                Console.WriteLine("Error: " + (exception.InnerException ?? exception).Message);
            }
        }
    }
}
