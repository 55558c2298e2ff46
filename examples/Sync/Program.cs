using System;
using Autodesk.SMX.Core;

// Loads a base model and an incoming one and prints the plan that carries the incoming changes into the base.
static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.Error.WriteLine("usage: mono Sync.exe <base model file> <incoming model file> <native id name>");
            return 1;
        }

        var baseModel = Model.Load(args[0]);
        var incomingModel = Model.Load(args[1]);
        Console.WriteLine("base:     " + args[0] + " (version " + SMXVersion.GetSmxVersion(args[0]) + ")");
        Console.WriteLine("incoming: " + args[1] + " (version " + SMXVersion.GetSmxVersion(args[1]) + ")");

        var plan = new TransferPlanner(baseModel, incomingModel, null, args[2], new DummyObserver()).CreatePlan();
        Console.Write(plan.CreateDescription());
        return 0;
    }
}
