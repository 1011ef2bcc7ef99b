// WinForms windows and the AutoCAD stand-in's one active drawing are shared by the whole process:
// the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
