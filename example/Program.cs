/*
 * Parses the command-line options into a scene name, screen size, online flag, data folder and
 * optional seed; an unknown option or scene, or a bad value, prints the message and the usage text
 * and returns 2. With valid options it loads the scene through GameScene.Load and prints the
 * settings and the command list. It then passes each standard-input line to Host.Execute until
 * input ends or Execute returns false, and finally calls GameScene.Quit and returns 0.
 */
using System;
using UnityEngine;

// The start: loads the chosen scene, then runs the commands read from standard input.
public static class Program
{
    const string Usage = "usage: example [--scene game|prototype|haptics] [--screen WxH] [--online] [--data DIR] [--seed N]";

    public static int Main(string[] args)
    {
        string scene = "game", data = null;
        int width = 640, height = 1136;
        bool online = false;
        int? seed = null;
        try
        {
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // An option given last with no value makes args[++i] throw, which the catch
                    // below turns into the usage message.
                    case "--scene": scene = args[++i]; break;
                    case "--screen":
                        // "720x1280" splits into 720 and 1280; a value with no 'x' makes wh[1]
                        // throw, and a non-number makes int.Parse throw.
                        string[] wh = args[++i].Split('x');
                        width = int.Parse(wh[0]);
                        height = int.Parse(wh[1]);
                        break;
                    case "--online": online = true; break;
                    case "--data": data = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            if (scene != "game" && scene != "prototype" && scene != "haptics") throw new ArgumentException("unknown scene " + scene);
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.Message + "\n" + Usage);
            return 2;
        }
        GameScene.Load(scene, width, height, online, data, seed);
        Console.WriteLine("[host] scene " + scene + ", screen " + width + "x" + height + ", " + (online ? "online" : "offline")
            + ", data " + Application.persistentDataPath);
        Console.WriteLine("[host] commands: wait S | swipe x,y x,y ... | click x,y | press Target.Method [arg] | pause | resume | look | quit");
        string line;
        while ((line = Console.ReadLine()) != null && Host.Execute(line)) { }
        GameScene.Quit();
        return 0;
    }
}
