/*
 * Holds static COM references to a running CAD application and its documents. Connect attaches to
 * the instance registered under keySwxApp. Link connects if needed, takes the active document as
 * doc, and sorts it into mod and drw by the requested mode, opening a drawing's referenced model
 * when the mode asks for one. Failures go to StatusBar, and each entry point returns early once
 * StatusBar.isErr is set, so a failed Connect also stops Link. Unlink clears all four references.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SldWorks;
using SwConst;
using obrorix.lib;

namespace obrorix.cad
{
    public class SWX
    {
        /// <summary>
        /// Link compares the Prt, Asm and Drw values directly with the active document's type
        /// number. They must equal the matching swDocumentTypes_e values.
        /// </summary>
        public const int linkMode_Doc    = 0;
        public const int linkMode_Prt    = 1;
        public const int linkMode_Asm    = 2;
        public const int linkMode_Drw    = 3;
        public const int linkMode_Mod    = 4;
        public const int linkMode_DrwMod = 5;

        public static string keySwxApp = "SldWorks.Application";

        public static SldWorks.SldWorks app;
        public static ModelDoc2  doc;
        public static ModelDoc2  mod;
        public static DrawingDoc drw;

        public static void Connect()
        {
            if (StatusBar.isErr) return;
            try
            {
                // GetActiveObject throws when no instance is running. The catch clears app and
                // reports the error.
                app = (SldWorks.SldWorks)Marshal.GetActiveObject(keySwxApp);
            }
            catch
            {
                app = null;
                StatusBar.errNoSWX();
            }
        }

        public static void Link(int mode)
        {
            if (StatusBar.isErr) return;
            if (app == null) Connect();
            // Checked again because the Connect call above may have just set the error.
            if (StatusBar.isErr) return;

            doc = (ModelDoc2)app.ActiveDoc;
            if (doc == null)
            {
                StatusBar.errNoDoc();
                return;
            }

            // The cast calls the document-type GetType of IModelDoc2, not Object.GetType.
            swDocumentTypes_e docType = (swDocumentTypes_e)((IModelDoc2)doc).GetType();
            // A mode equal to the active type, or Doc mode, uses the active document as it is. In
            // this branch, only one of drw or mod is assigned.
            if (mode == (int)docType || mode == linkMode_Doc)
            {
                if (docType == swDocumentTypes_e.swDocDRAWING) drw = (DrawingDoc)doc;
                else                                           mod = doc;
            }
            else if (docType == swDocumentTypes_e.swDocDRAWING)
            {
                drw = (DrawingDoc)doc;
                // Every mode left here (part, assembly, model, DrwMod) takes the drawing's
                // referenced model.
                mod = GetModelFromDrawing(drw);
                if (mod != null)
                {
                    docType = (swDocumentTypes_e)((IModelDoc2)mod).GetType();
                    // Keeps a model from a drawing only if its type equals mode; Mod and DrwMod
                    // keep any model.
                    if ((int)docType != mode && mode != linkMode_Mod && mode != linkMode_DrwMod) mod = null;
                }
            }
            else
            {
                // An active part or assembly is the model in Mod mode; no drawing is linked.
                mod = mode == linkMode_Mod ? doc : null;
                drw = null;
            }

            // DrwMod has no case here, so a missing model in that mode is not reported.
            switch (mode)
            {
                case linkMode_Doc:
                    if (mod == null && drw == null) StatusBar.errNoDoc();
                    break;
                case linkMode_Prt:
                    if (mod == null) StatusBar.errNoPRT();
                    break;
                case linkMode_Asm:
                    if (mod == null) StatusBar.errNoASM();
                    break;
                case linkMode_Drw:
                    if (drw == null) StatusBar.errNoDRW();
                    break;
                case linkMode_Mod:
                    if (mod == null) StatusBar.errNoModel();
                    break;
            }
        }

        public static void Unlink()
        {
            mod = null;
            drw = null;
            doc = null;
            app = null;
        }

        /// <summary>
        /// Returns null when no view names a model. For an extension other than .sldprt or .sldasm,
        /// modelType stays 0.
        /// </summary>
        private static ModelDoc2 GetModelFromDrawing(DrawingDoc src)
        {
            int errors    = 0;
            int warnings  = 0;
            int modelType = 0;
            ModelDoc2 model = null;

            View view = src.GetFirstView();
            string modelName = view.GetReferencedModelName();
            // Walks the views until one names a model or the views run out.
            while (modelName == "" && view != null)
            {
                view = view.GetNextView();
                if (view != null) modelName = view.GetReferencedModelName();
            }

            if (modelName != "")
            {
                string ext = Path.GetExtension(modelName).ToLower();
                if (ext == ".sldprt") modelType = (int)swDocumentTypes_e.swDocPART;
                if (ext == ".sldasm") modelType = (int)swDocumentTypes_e.swDocASSEMBLY;
                model = app.OpenDoc6(modelName, modelType, 1, "", ref errors, ref warnings);
            }
            return model;
        }
    }
}
