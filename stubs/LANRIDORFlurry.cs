// Stand-in for the analytics service's component. It sends nothing: each event is printed on
// standard output with its values.
public class LANRIDORFlurry : ServiceStandIn<LANRIDORFlurry>
{
    public void pSetEventStr(string eventName) => System.Console.WriteLine("[analytics] " + eventName);
    public void pSetEventKeyVal(string eventName, string value) => System.Console.WriteLine("[analytics] " + eventName + ": " + value);
    public void pSetEventNameKeyVal(string eventName, string key, string value) =>
        System.Console.WriteLine("[analytics] " + eventName + ": " + key + " = " + value);
}
