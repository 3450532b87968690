// Validates the GSDML file named on the command line and prints each error, or that it is valid.
using System;
using System.IO;
using ZENBELIO.PROFINET.GSDML;

class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.Error.WriteLine("usage: Example <GSDML file>");
			return 2;
		}

		GSDMLValidator validator = new GSDMLValidator();
		validator.ValidationEvent += delegate(object sender, GSDMLValidationException error) { Console.WriteLine(error.Message); };

		using (FileStream stream = File.OpenRead(args[0]))
		{
			validator.Validate(Path.GetFileName(args[0]), stream);
		}

		if (validator.HasValidationErrors)
		{
			return 1;
		}
		Console.WriteLine("{0} is valid.", Path.GetFileName(args[0]));
		return 0;
	}
}
