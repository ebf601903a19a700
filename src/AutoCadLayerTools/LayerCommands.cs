/*
 * Registers AutoCAD commands that change layer states in the active drawing: turning layers on or
 * off, locking or unlocking them, and freezing or thawing them. Each command locks the active
 * document and opens one transaction. It opens layer records for read and upgrades them to write
 * only when a flag has to change, then commits. The per-entity commands act on the picked entity's
 * layer and keep prompting until a prompt returns anything but a valid pick; pressing Enter at the
 * first prompt applies the change to every layer instead. After the transaction ends, each command
 * queues an Escape keystroke and then releases its document lock.
 */
using System;
using System.Security.Cryptography;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using AcMg = Autodesk.AutoCAD.Geometry;
using AcBr = Autodesk.AutoCAD.BoundaryRepresentation;
using AcGi = Autodesk.AutoCAD.GraphicsInterface;
using System.ComponentModel;
using Autodesk.AutoCAD.Windows;


namespace AutoCadLayerTools
{
    /// <summary>
    /// Holds only static command handlers with no fields, so nothing is shared between commands;
    /// each one reads the document, database and editor afresh from MdiActiveDocument.
    /// </summary>
    class LayerCommands
    {
        /// <summary>
        /// Clears the off flag on every layer in one pass with no prompt; layers that are already
        /// on stay opened for read, so only changed records are written when the transaction
        /// commits.
        /// </summary>
        [CommandMethod("TurnAllLayersOn")]
        public static void TurnAllLayersOn()
        {
            // The lock is taken before the document reference is read; both calls read
            // MdiActiveDocument, and the lock is held until after the transaction and the queued
            // Escape.
            DocumentLock docLock = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument();
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Enumerating the layer table yields the ObjectId of every layer record, which is
                // then opened through the same transaction.
                LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                foreach (ObjectId objectId in layerTable)
                {
                    LayerTableRecord layerTableRecord = (LayerTableRecord)tr.GetObject(objectId, OpenMode.ForRead);
                    if (layerTableRecord.IsOff == true)
                    {
                        // UpgradeOpen switches this record from read to write inside the
                        // transaction; opening for read first means layers that need no change are
                        // never opened for write.
                        layerTableRecord.UpgradeOpen();
                        layerTableRecord.IsOff = false;
                    }
                    layerTableRecord.Dispose();
                    layerTableRecord = null;
                }
                // The message is written before Commit and has no newline, so it follows whatever
                // text is already on the command line.
                ed.WriteMessage("All layers are on");
                // Commit stores every upgraded record at once; if an exception leaves the using
                // block first, the transaction is disposed without a commit and none of the layer
                // changes are kept.
                tr.Commit();

            }
            // Convert.ToChar(27) is the ASCII Escape character; SendStringToExecute queues it for
            // this document with activate true, wrapUpInactiveDoc false and echoCommand false, so
            // it runs after this handler returns rather than immediately.
            doc.SendStringToExecute(Convert.ToChar(27).ToString(), true, false, false);
            docLock.Dispose();
        }

        /// <summary>
        /// Turns off the layer of each picked entity. For example, picking a line on layer A, then
        /// a circle on layer B, then pressing Escape turns off A and B; the loop breaks on the
        /// Escape and one commit stores both changes.
        /// </summary>
        [CommandMethod("TurnOffEntityLayer")]
        public static void TurnOffEntityLayer()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            DocumentLock docLock = doc.LockDocument();
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                PromptEntityOptions opt;
                PromptEntityResult res;
                opt = new PromptEntityOptions("\nSelect entity to turn its layer off: ");
                // Allowing picks on locked layers lets their layers be turned off too, and
                // AllowNone makes Enter return PromptStatus.None, which selects the all-layers
                // branch instead of ending the command.
                opt.AllowObjectOnLockedLayer = true;
                opt.AllowNone = true;
                res = ed.GetEntity(opt);
                // Any status other than OK or None, such as Cancel, skips both branches, so only
                // the commit, the Escape and the unlock run and no layer changes.
                if (res.Status == PromptStatus.OK)
                {
                    Entity ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                    LayerTableRecord layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                    // A layer that is already off is left opened for read and gets no message, so
                    // picking two entities on the same layer reports it once.
                    if (layer.IsOff == false)
                    {
                        layer.UpgradeOpen();
                        layer.IsOff = true;
                        ed.WriteMessage("The layer: " + layer.Name + " has been turned off\n");
                    }
                    // The break is the real exit: any non-OK status leaves the loop before the
                    // while condition is tested, so that condition only ever sees OK.
                    do
                    {
                        // Each round builds a new options object, so the settings made on the
                        // first prompt are not carried over to these picks.
                        opt = new PromptEntityOptions("\nSelect another entity to turn its TLM off: ");
                        res = ed.GetEntity(opt);
                        if (res.Status != PromptStatus.OK)
                        {
                            break;
                        }
                        // The previous entity and layer are disposed only after a valid new pick,
                        // so when the loop ends ent and layer hold the last pick and are disposed
                        // once below.
                        ent.Dispose();
                        ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                        layer.Dispose();
                        layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                        if (layer.IsOff == false)
                        {
                            layer.UpgradeOpen();
                            layer.IsOff = true;
                            ed.WriteMessage("The layer: " + layer.Name + " has been turned off\n");
                        }
                    }
                    while (res.Status == PromptStatus.OK);
                    ent.Dispose();
                    layer.Dispose();


                }
                else if (res.Status == PromptStatus.None)
                {
                    // Enter at the first prompt: every layer record that is on is switched off in
                    // one pass over the table.
                    LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                    foreach (ObjectId objectId in layerTable)
                    {
                        LayerTableRecord layerTableRecord = (LayerTableRecord)tr.GetObject(objectId, OpenMode.ForRead);
                        if (layerTableRecord.IsOff == false)
                        {
                            layerTableRecord.UpgradeOpen();
                            layerTableRecord.IsOff = true;
                        }
                        layerTableRecord.Dispose();
                        layerTableRecord = null;
                    }
                    ed.WriteMessage("All layers are off");
                }
                // This commit covers both branches; when the first prompt was cancelled, it
                // commits a transaction that made no changes.
                tr.Commit();
            }
            doc.SendStringToExecute(Convert.ToChar(27).ToString(), true, false, false);
            docLock.Dispose();
        }

        /// <summary>
        /// Unlocks the layer of each picked entity, or of every layer if Enter is pressed at the
        /// first prompt; the flow matches TurnOffEntityLayer, with IsLocked in place of IsOff.
        /// </summary>
        [CommandMethod("UnlockEntityLayer")]
        public static void UnlockEntityLayer()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            DocumentLock docLock = doc.LockDocument();
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                PromptEntityOptions opt;
                PromptEntityResult res;
                opt = new PromptEntityOptions("\nSelect entity to unlock its layer: ");
                // Picks on locked layers must be accepted here because those are the layers to
                // unlock; the follow-up prompt sets the same option again each round.
                opt.AllowObjectOnLockedLayer = true;
                opt.AllowNone = true;
                res = ed.GetEntity(opt);
                if (res.Status == PromptStatus.OK)
                {
                    Entity ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                    LayerTableRecord layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                    // Only locked layers are upgraded and reported; picking an entity on an
                    // unlocked layer changes nothing and the loop goes on prompting.
                    if (layer.IsLocked == true)
                    {
                        layer.UpgradeOpen();
                        layer.IsLocked = false;
                        ed.WriteMessage("The layer: " + layer.Name + " has been unlocked\n");
                    }
                    do
                    {
                        opt = new PromptEntityOptions("\nSelect another entity to unlock its layer: ");
                        opt.AllowObjectOnLockedLayer = true;
                        res = ed.GetEntity(opt);
                        if (res.Status != PromptStatus.OK)
                        {
                            break;
                        }
                        ent.Dispose();
                        ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                        layer.Dispose();
                        layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                        if (layer.IsLocked == true)
                        {
                            layer.UpgradeOpen();
                            layer.IsLocked = false;
                            ed.WriteMessage("The layer: " + layer.Name + " has been unlocked\n");
                        }
                    }
                    while (res.Status == PromptStatus.OK);
                    ent.Dispose();
                    layer.Dispose();


                }
                else if (res.Status == PromptStatus.None)
                {
                    // Enter at the first prompt: every locked layer in the table is unlocked, and
                    // the unlocked ones are left opened for read.
                    LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                    foreach (ObjectId objectId in layerTable)
                    {
                        LayerTableRecord layerTableRecord = (LayerTableRecord)tr.GetObject(objectId, OpenMode.ForRead);
                        if (layerTableRecord.IsLocked == true)
                        {
                            layerTableRecord.UpgradeOpen();
                            layerTableRecord.IsLocked = false;
                        }
                        layerTableRecord.Dispose();
                        layerTableRecord = null;
                    }
                    ed.WriteMessage("All layers are unlocked");
                }
                tr.Commit();
            }
            doc.SendStringToExecute(Convert.ToChar(27).ToString(), true, false, false);
            docLock.Dispose();
        }

        /// <summary>
        /// Locks the layer of each picked entity, or of every layer if Enter is pressed at the
        /// first prompt, using the same prompt loop as the other per-entity commands.
        /// </summary>
        [CommandMethod("LockEntityLayer")]
        public static void LockEntityLayer()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            DocumentLock docLock = doc.LockDocument();
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                PromptEntityOptions opt;
                PromptEntityResult res;
                opt = new PromptEntityOptions("\nSelect entity to lock its layers: ");
                // Only AllowNone is set, so Enter still reaches the all-layers branch;
                // AllowObjectOnLockedLayer is left unset on this prompt and on the follow-up
                // prompts.
                opt.AllowNone = true;
                res = ed.GetEntity(opt);
                if (res.Status == PromptStatus.OK)
                {
                    Entity ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                    LayerTableRecord layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                    // Layers that are already locked are skipped without a message, so no record
                    // is upgraded for them.
                    if (layer.IsLocked == false)
                    {
                        layer.UpgradeOpen();
                        layer.IsLocked = true;
                        ed.WriteMessage("The layer: " + layer.Name + " has been locked\n");
                    }
                    do
                    {
                        opt = new PromptEntityOptions("\nSelect another entity to TLK its TLM: ");
                        res = ed.GetEntity(opt);
                        if (res.Status != PromptStatus.OK)
                        {
                            break;
                        }
                        ent.Dispose();
                        ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                        layer.Dispose();
                        layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                        if (layer.IsLocked == false)
                        {
                            layer.UpgradeOpen();
                            layer.IsLocked = true;
                            ed.WriteMessage("The layer: " + layer.Name + " has been locked\n");
                        }
                    }
                    while (res.Status == PromptStatus.OK);
                    ent.Dispose();
                    layer.Dispose();


                }
                else if (res.Status == PromptStatus.None)
                {
                    // Enter at the first prompt: every unlocked layer in the table is locked in
                    // one pass.
                    LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                    foreach (ObjectId objectId in layerTable)
                    {
                        LayerTableRecord layerTableRecord = (LayerTableRecord)tr.GetObject(objectId, OpenMode.ForRead);
                        if (layerTableRecord.IsLocked == false)
                        {
                            layerTableRecord.UpgradeOpen();
                            layerTableRecord.IsLocked = true;
                        }
                        layerTableRecord.Dispose();
                        layerTableRecord = null;
                    }
                    ed.WriteMessage("All layers are locked");
                }
                tr.Commit();
            }
            doc.SendStringToExecute(Convert.ToChar(27).ToString(), true, false, false);
            docLock.Dispose();
        }

        /// <summary>
        /// Clears the frozen flag on every layer with no prompt; unlike the other commands, it
        /// opens each record for write directly, whether or not it is frozen.
        /// </summary>
        [CommandMethod("ThawAllLayers")]
        public static void ThawAllLayers()
        {
            DocumentLock docLock = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument();
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                foreach (ObjectId objectId in layerTable)
                {
                    // Opening for write here means no UpgradeOpen call is needed before setting
                    // IsFrozen.
                    LayerTableRecord layerTableRecord = (LayerTableRecord)tr.GetObject(objectId, OpenMode.ForWrite);
                    if (layerTableRecord.IsFrozen == true)
                    {
                        layerTableRecord.IsFrozen = false;
                    }
                    layerTableRecord.Dispose();
                    layerTableRecord = null;
                }
                ed.WriteMessage("All layers are unfrozen");
                tr.Commit();

            }
            doc.SendStringToExecute(Convert.ToChar(27).ToString(), true, false, false);
            docLock.Dispose();
        }

        /// <summary>
        /// Freezes the layer of each picked entity, or every layer except the current one if Enter
        /// is pressed at the first prompt; the current layer, db.Clayer, is never frozen by either
        /// path.
        /// </summary>
        [CommandMethod("FreezeEntityLayer")]
        public static void FreezeEntityLayer()
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            DocumentLock docLock = doc.LockDocument();
            using (Autodesk.AutoCAD.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
            {
                PromptEntityOptions opt;
                PromptEntityResult res;
                opt = new PromptEntityOptions("\nSelect entity to freeze its layers: ");
                opt.AllowObjectOnLockedLayer = true;
                opt.AllowNone = true;
                res = ed.GetEntity(opt);
                if (res.Status == PromptStatus.OK)
                {
                    Entity ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                    LayerTableRecord layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                    if (layer.IsFrozen == false)
                    {
                        // The layer's ObjectId is compared with db.Clayer, the current layer's id;
                        // a pick on the current layer gets a warning box instead of a change.
                        if (layer.ObjectId != db.Clayer)
                        {
                            layer.UpgradeOpen();
                            layer.IsFrozen = true;
                            ed.WriteMessage("The layer: " + layer.Name + " has been frozen\n");
                        }
                        else
                        {
                            // The Windows Forms message box is modal and blocks until OK is
                            // pressed; the command then goes on to the follow-up prompt as usual.
                            System.Windows.Forms.MessageBox.Show("Cannot freeze the current layer", "Caution", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                    do
                    {
                        opt = new PromptEntityOptions("\nSelect another entity to TLF its TLM: ");
                        res = ed.GetEntity(opt);
                        if (res.Status != PromptStatus.OK)
                        {
                            break;
                        }
                        ent.Dispose();
                        ent = (Entity)tr.GetObject(res.ObjectId, OpenMode.ForRead);
                        layer.Dispose();
                        layer = (LayerTableRecord)tr.GetObject(ent.LayerId, OpenMode.ForRead);
                        // The same frozen check and current-layer check run for every follow-up
                        // pick, so repeat picks on a frozen layer do nothing.
                        if (layer.IsFrozen == false)
                        {
                            if (layer.ObjectId != db.Clayer)
                            {
                                layer.UpgradeOpen();
                                layer.IsFrozen = true;
                                ed.WriteMessage("The layer: " + layer.Name + " has been frozen\n");
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Cannot freeze the current layer", "Caution", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                        }
                    }
                    while (res.Status == PromptStatus.OK);
                    ent.Dispose();
                    layer.Dispose();
                }
                else if (res.Status == PromptStatus.None)
                {
                    LayerTable layerTable = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                    foreach (ObjectId objectId in layerTable)
                    {
                        LayerTableRecord layerTableRecord = (LayerTableRecord)tr.GetObject(objectId, OpenMode.ForRead);
                        // In the all-layers pass the current layer is skipped silently, with no
                        // message box; every other layer that is not already frozen is upgraded
                        // and frozen.
                        if (layerTableRecord.IsFrozen == false && layerTableRecord.ObjectId != db.Clayer)
                        {
                            layerTableRecord.UpgradeOpen();
                            layerTableRecord.IsFrozen = true;
                        }
                        layerTableRecord.Dispose();
                        layerTableRecord = null;
                    }
                    ed.WriteMessage("All layers are frozen");
                }
                // A single commit stores every layer frozen by either branch; the Escape is then
                // queued and the lock released, as in the other commands.
                tr.Commit();
            }
            doc.SendStringToExecute(Convert.ToChar(27).ToString(), true, false, false);
            docLock.Dispose();
        }
    }
}
