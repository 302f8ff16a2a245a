using Xunit;

// Every test class that touches the engine stand-in's scene or the game's static state runs in this one
// collection, so those tests never run in parallel; each calls EngineLoop.Reset() first.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}
