// The libraries keep static state (Clipper scale, profile cache, engine handles) that is meant for one
// thread, as in the program.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
