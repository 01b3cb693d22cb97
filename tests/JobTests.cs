using System.Collections.Generic;
using Xunit;

// The engine is one global: tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// One test a job of ../shared/JOBS.md.
/// </summary>
public class JobTests
{
    class Ping : Event
    {
    }

    [Fact]
    public void J21_Events()
    {
        List<string> calls = new List<string>();
        EventManager.EventListenerDelegate<Ping> first = e => calls.Add( "first" );
        EventManager.EventListenerDelegate<Ping> second = e => calls.Add( "second" );
        EventManager.Instance.AddListener( first );
        EventManager.Instance.AddListener( second );
        EventManager.Instance.AddListener( first );
        EventManager.Instance.SendEvent( new Ping() );
        Assert.Equal( new[] { "first", "second" }, calls );

        EventManager.Instance.RemoveListener( first );
        EventManager.Instance.SendEvent( new Ping() );
        EventManager.Instance.RemoveListener( second );
        EventManager.Instance.SendEvent( new Ping() );
        Assert.Equal( new[] { "first", "second", "second" }, calls );
    }

    [Fact]
    public void J22_Round()
    {
        Assert.Equal( 1.23f, GameManager.Round( 1.2345f, 2 ) );
        Assert.Equal( -2.718f, GameManager.Round( -2.71828f, 3 ) );
        Assert.Equal( 3.0f, GameManager.Round( 3.4f, 0 ) );
    }
}
