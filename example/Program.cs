// The start: builds one dungeon level and runs frames from standard input (the lead writes it).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
