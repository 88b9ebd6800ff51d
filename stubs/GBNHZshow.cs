// Stand-in for the ad service's component. It shows no ad and sends nothing: ShowNow prints one
// line on standard output where an ad would be shown.
public class GBNHZshow : ServiceStandIn<GBNHZshow>
{
    public void ShowNow() => System.Console.WriteLine("[ad] an ad is shown");
}
