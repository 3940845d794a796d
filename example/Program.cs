using System;

/// <summary>
/// The example host: loads the game, then runs the commands read from standard input, one a line,
/// until `quit` or the end of input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Host.Execute(line)) {
				break;
			}
		}
	}
}
