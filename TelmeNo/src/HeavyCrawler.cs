namespace TelmeNo;

/// <summary>
///     A crawler that skips the wall test while it waits to land on the next surface.
/// </summary>
public class HeavyCrawler : Crawler
{
    /// <summary>
    /// A waiting crawler that skips the wall test stops steering entirely until it lands on
    /// something again.
    /// </summary>
    protected override bool SkipCornerCheckWhileWaiting => true;
}
