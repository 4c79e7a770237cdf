// Plays the SIMPL program's part: creates both modules, sets their parameters from the command line,
// starts them, turns each typed line into an input signal and prints every output change.
using System;
using Crestron.Logos.SplusObjects;
using CrestronModule_MEDIA_SERVER_MESSAGE_HANDLER_V1_0;
using UserModule_BLUOS_MEDIA_PLAYER_V1_0_0;

public static class Program
{
    /// <summary>Creates both modules, sets the NAME=value parameters and starts them.</summary>
    public static SplusObject[] StartModules(string[] parameters, Action<string, string> outputChanged)
    {
        SplusObject[] modules =
        {
            new UserModuleClass_BLUOS_MEDIA_PLAYER_V1_0_0("BluOS", "1", CrestronStringEncoding.eEncodingASCII),
            new CrestronModuleClass_MEDIA_SERVER_MESSAGE_HANDLER_V1_0("MessageHandler", "2", CrestronStringEncoding.eEncodingASCII)
        };
        foreach (SplusObject module in modules)
        {
            module.LogosSplusInitialize();
            module.OutputChanged = outputChanged;
        }
        foreach (string parameter in parameters)
        {
            string[] pair = parameter.Split('=', 2);
            if (!Set(modules, pair[0], pair.Length > 1 ? pair[1] : ""))
                Console.WriteLine("unknown parameter: " + pair[0]);
        }
        SplusObject.Start(modules);
        return modules;
    }

    /// <summary>Sets the input or parameter of that SIMPL+ name on whichever module has it.</summary>
    public static bool Set(SplusObject[] modules, string name, string value)
    {
        foreach (SplusObject module in modules)
            if (module.Set(name, value))
                return true;
        return false;
    }

    public static void Main(string[] args)
    {
        SplusObject[] modules = StartModules(args, (name, value) => Console.WriteLine(name + " = " + value));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "")
                continue;
            try
            {
                // NAME value sets or holds a signal; a NAME alone pulses it (rise, then fall)
                bool known = words.Length > 1 ? Set(modules, words[0], words[1]) : Set(modules, words[0], "1") && Set(modules, words[0], "0");
                if (!known)
                    Console.WriteLine("unknown signal: " + words[0]);
            }
            catch (Exception e)
            {
                Console.WriteLine(words[0] + ": " + e.Message);
            }
        }
    }
}
