// The structs shared by both parts stand once, in CalsaTra (PlotStructs.cs and beside it); the
// MelroNix files name them without that namespace.
global using TkStruct = CalsaTra.TkStruct;
global using TkStrSim = CalsaTra.TkStrSim;
global using RefAttr = CalsaTra.RefAttr;
global using BlockAttr = CalsaTra.BlockAttr;
global using RECT = CalsaTra.RECT;
global using COPYDATASTRUCTW = CalsaTra.COPYDATASTRUCTW;
global using PRINTER_DEFAULTS = CalsaTra.PRINTER_DEFAULTS;
global using TPrintData = CalsaTra.TPrintData;
global using TPrintSet = CalsaTra.TPrintSet;
global using TSetBlock = CalsaTra.TSetBlock;
global using TSetPoint = CalsaTra.TSetPoint;
global using TSetName = CalsaTra.TSetName;
