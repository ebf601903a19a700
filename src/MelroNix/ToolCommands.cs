using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using BelrevelAcadSettings;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix
{
    /// <summary>
    /// The six commands of the toolbar's tools menu. Each one works on the active drawing; the
    /// user's drawing settings are kept in ConfigFile section "UserConfig".
    /// </summary>
    public static class ToolCommands
    {
        private const string Section = "UserConfig";

        /// <summary>
        /// Starts a new drawing and sets it up with the settings SaveUserConfig stored: current
        /// layer, snap, grid and linetype scale.
        /// </summary>
        public static void NewDrawingWithUserConfig()
        {
            Document doc = Application.DocumentManager.Add("");
            if (Application.DocumentManager.MdiActiveDocument != doc)
            {
                Application.DocumentManager.MdiActiveDocument = doc;
            }

            IniFiles ini = AppState.ConfigFile;
            using (doc.LockDocument())
            {
                string layer = ini.ReadString(Section, "CLAYER", "");
                if (layer != "")
                {
                    using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                    {
                        LayerTable lt = (LayerTable)tr.GetObject(doc.Database.LayerTableId, OpenMode.ForWrite);
                        if (!lt.Has(layer))
                        {
                            LayerTableRecord ltr = new LayerTableRecord();
                            ltr.Name = layer;
                            lt.Add(ltr);
                            tr.AddNewlyCreatedDBObject(ltr, true);
                        }
                        doc.Database.Clayer = lt[layer];
                        tr.Commit();
                    }
                }
                Application.SetSystemVariable("SNAPMODE", (short)ini.ReadInteger(Section, "SNAPMODE", 0));
                Application.SetSystemVariable("GRIDMODE", (short)ini.ReadInteger(Section, "GRIDMODE", 0));
                Application.SetSystemVariable("GRIDSTYLE", (short)ini.ReadInteger(Section, "GRIDSTYLE", 0));
                Application.SetSystemVariable("LTSCALE", ini.ReadDouble(Section, "LTSCALE", 1));
            }
        }

        /// <summary>
        /// Switches snap mode on or off.
        /// </summary>
        public static void ToggleSnap()
        {
            using (Application.DocumentManager.MdiActiveDocument.LockDocument())
            {
                short snap = (short)Application.GetSystemVariable("SNAPMODE");
                Application.SetSystemVariable("SNAPMODE", (short)(snap == 0 ? 1 : 0));
            }
        }

        /// <summary>
        /// Shows the grid and switches its style between lines and dots (GRIDSTYLE bit 1).
        /// </summary>
        public static void SetGridStyle()
        {
            using (Application.DocumentManager.MdiActiveDocument.LockDocument())
            {
                short style = Convert.ToInt16(Application.GetSystemVariable("GRIDSTYLE"));
                Application.SetSystemVariable("GRIDSTYLE", (short)(style ^ 1));
                Application.SetSystemVariable("GRIDMODE", (short)1);
            }
        }

        /// <summary>
        /// Makes the layer of a picked entity the current layer.
        /// </summary>
        public static void SetCurrentLayer()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            PromptEntityResult per = doc.Editor.GetEntity(new PromptEntityOptions("\n选择对象:"));
            if (per.Status != PromptStatus.OK)
            {
                return;
            }

            using (doc.LockDocument())
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                Entity entity = (Entity)tr.GetObject(per.ObjectId, OpenMode.ForRead);
                doc.Database.Clayer = entity.LayerId;
                tr.Commit();
            }
        }

        /// <summary>
        /// Puts a picked entity on the current layer.
        /// </summary>
        public static void SetLayerForEntity()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            PromptEntityOptions peo = new PromptEntityOptions("\n选择对象:");
            peo.AllowObjectOnLockedLayer = false;
            PromptEntityResult per = doc.Editor.GetEntity(peo);
            if (per.Status != PromptStatus.OK)
            {
                return;
            }

            using (doc.LockDocument())
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                Entity entity = (Entity)tr.GetObject(per.ObjectId, OpenMode.ForWrite);
                entity.LayerId = doc.Database.Clayer;
                tr.Commit();
            }
        }

        /// <summary>
        /// Stores the active drawing's current layer, snap, grid and linetype scale for NewDrawingWithUserConfig.
        /// </summary>
        public static void SaveUserConfig()
        {
            IniFiles ini = AppState.ConfigFile;
            ini.WriteString(Section, "CLAYER", (string)Application.GetSystemVariable("CLAYER"));
            ini.WriteInteger(Section, "SNAPMODE", (short)Application.GetSystemVariable("SNAPMODE"));
            ini.WriteInteger(Section, "GRIDMODE", (short)Application.GetSystemVariable("GRIDMODE"));
            ini.WriteInteger(Section, "GRIDSTYLE", Convert.ToInt16(Application.GetSystemVariable("GRIDSTYLE")));
            ini.WriteDouble(Section, "LTSCALE", (double)Application.GetSystemVariable("LTSCALE"));
        }
    }
}
