using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using log4net;
using RaceCon.Common;
using RaceCon.Model;
using App.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ObmeTor.GuiLayer;

namespace RaceCon.GuiLayer {
    /// <summary>This class creates new instances of the central views for the MDI tabs.</summary>
    /// Central views are created whenever the user activetes an element in the model tree, build an element from the toolbars,
    /// (de-)activates a visible microcontroller or selects an element area for dynamic displays.
    /// 
    /// There are different kinds of views for the central area e.g. the project manager or the microcontroller status view.
    /// New documents (tabs in the controller) should be created by using the static methods of the class DocumentFactory.
    public sealed class DocumentFactory {
        /// <summary>Opens a Document if it already exists.</summary>
        /// <returns>The document if the document already exists. If it does not exist null is returned</returns>
        public static BaseView GetDocument(Type viewType, BoxElement boxElement, TabbedView targetView) {
            // Without a target, an element, or a viewType derived from BaseView, there is nothing
            // to search, so null is returned.
            if (targetView == null || boxElement == null || !typeof(BaseView).IsAssignableFrom(viewType))
                return null;

            // Goes from right to left because the active document is usually at the end of the
            // list. When several documents match, the rightmost one is returned.
            for (int i = targetView.Documents.Count - 1; i >= 0; i--) { // go from right to left, since the activated document is mostly at the end of the list
                if (targetView.Documents[i] is BaseView document && viewType.IsInstanceOfType(document)) {
                    // First pass: an exact element match wins over any device-level match found
                    // later.
                    if (Equals(document.BoxElement, boxElement)) {
                        return document;
                    }
                }
            }

            // The desired element was not found directly, continue the search with device-view-combinations
            Type boxType = boxElement.GetType();
            // Second pass: runs only when no document holds this exact element. Matching is then
            // by supported element type and device.
            for (int i = targetView.Documents.Count - 1; i >= 0; i--) { // go from right to left, since the activated document is mostly at the end of the list
                if (targetView.Documents[i] is BaseView view && viewType.IsInstanceOfType(view)) {
                    foreach (var type in view.GetSupportedTypes()) {
                        if (type == boxType) {
                            // A view showing no element yet, or one on the same device as the
                            // requested element, can stand in for it. This lets one view serve
                            // every element of a device whose type it lists as supported.
                            if (view.BoxElement == null || Equals(view.BoxElement.getDevice(), boxElement.getDevice()))
                                return view;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>Opens a Document if it already exists.</summary>
        /// <returns>The document if the document already exists. If it does not exist null is returned</returns>
        public static VType GetDocument<VType>(BoxElement boxElement, TabbedView targetView) where
            VType : BaseView {
            // The non-generic search can return a view that is not a VType; the 'as' cast turns
            // that into null.
            return GetDocument(typeof(VType), boxElement, targetView) as VType;
        }

        /// <summary>Creates a new document, unless such a document exists already. It then is displayed in front of the other elements.</summary>
        /// If there is already a document whose box element is the passed element or the box element represents the
        /// same device as the given element, the new document is not created (Only if the view supports the box element.).
        /// Instead, the active view is adjusted so that the corresponding tab page becomes the active one.
        /// <param name="boxElement">The box element whose GUI is displayed in the new tab.</param>
        /// <param name="targetView">The tabbed desktop in which to create the new tab page.</param>
        /// <returns>The view of the new document.</returns>
        public static VType CreateOrOpenDocument<CType, VType>(IBoxModel model, BoxElement boxElement, TabbedView targetView, Toolbox toolBox = null)
                where CType : BaseViewController, new()
                where VType : BaseView, new() {

            if (boxElement == null)
                return null;

            //Instructions have no documents, so traverse to the parent until we find documents
            while ((boxElement.getDocumentType() & DocumentType.TabbedDocument) == 0) {
                // Walks up to the nearest ancestor that has its own document. The search and the
                // new view then both use that ancestor, not the element passed in.
                boxElement = boxElement.Parent;
            }


            if (targetView != null) {
                //If the element already has a documen, activate and show the document.
                VType doc = GetDocument<VType>(boxElement, targetView);
                // An existing tab is brought to the front and returned, and no new controller is
                // created.
                if (doc != null) {
                    targetView.Controller?.Activate(doc);
                    return doc;
                }
            }
            // Case 2: Create a new Document.
            return CreateAndOpenDocument<CType, VType>(model, boxElement, targetView, toolBox);
        }

        /// <summary>Creates a new document for each of the given box elements.</summary>
        /// Elements without an own document are replaced by their nearest parent that has one.
        /// <param name="boxElements">Box elements whose GUI is displayed in the new tab.</param>
        /// <param name="targetView">The tabbed desktop in which to create the new tab page.</param>
        /// <returns>The view of the new document.</returns>
        public static IEnumerable<VType> CreateOrOpenDocuments<CType, VType>(IBoxModel model, IList<BoxElement> boxElements, TabbedView targetView, Toolbox toolBox = null)
                where CType : BaseViewController, new()
                where VType : BaseView, new() {
            List<VType> openDocuments = new List<VType>();

            //Find all elements, which should open the document
            List<BoxElement> documentElements = new List<BoxElement>(boxElements.ToArray());

            // Each element is replaced in place by its nearest ancestor that has a document, so
            // documentElements keeps the order of boxElements. Two elements with the same ancestor
            // end up as two entries.
            for (int i = 0; i < boxElements.Count; i++) {
                BoxElement element = boxElements[i];
                //Instructions have no documents, so traverse to the parent until we find documents
                while ((element.getDocumentType() & DocumentType.TabbedDocument) == 0) {
                    element = element.Parent;
                }
                documentElements[i] = element;
            }

            // Always builds new views and never searches for open ones. The new tabs are appended
            // without sorting.
            openDocuments.AddRange(CreateAndOpenDocument<CType, VType>(model, documentElements, targetView, toolBox));
            return openDocuments;
        }

        public static SType CreateOrOpenSheet<CType, VType, SType>(IBoxModel model, BoxElement boxElement, TabbedView targetView, Toolbox toolbox = null, Boolean isDynamic = true)
                where CType : BaseViewController, new()
                where VType : BaseView, new()
                where SType : BaseSheet, new() {
            VType view = CreateOrOpenDocument<CType, VType>(model, boxElement, targetView, toolbox);
            // Explicit activation by control, on top of the controller activation done while
            // opening.
            if (view != null)
                targetView?.ActivateDocument(view.Control);
            // A sheet is opened only when the original element, not the ancestor used for the
            // document, is itself a sheet. Otherwise null is returned even though the view was
            // opened.
            if ((boxElement.getDocumentType() & DocumentType.Sheet) > 0)
                return (view as BaseView)?.CreateOrOpenSheet<SType>(boxElement, isDynamic);
            return null;
        }

        public static bool TryToOpenSheet(Type viewType, BoxElement viewElement, TabbedView targetView, Predicate<BaseSheet> sheetPredicate) {
            if (viewElement != null) {
                BoxElement documentElement = viewElement;
                // The document is looked up under the nearest ancestor that has a document, but
                // the predicate chooses the sheet inside it.
                while ((documentElement.getDocumentType() & DocumentType.TabbedDocument) == 0)
                    documentElement = documentElement.Parent;

                // Only an already open view is used. No document is created, so false also means
                // the view is not open.
                BaseView oldView = GetDocument(viewType, documentElement, targetView);
                if (oldView != null) {
                    targetView?.ActivateDocument(oldView.Control);
                    return oldView.TryToOpenSheet(sheetPredicate);
                }
            }
            return false;
        }

        public static SType CreateOrOpenSpecificSheet<CType, VType, SType>(IBoxModel model, BoxElement boxElement, TabbedView targetView, Toolbox toolbox = null)
                where CType : BaseViewController, new()
                where VType : BaseView, new()
                where SType : BaseSheet, new() {
            VType view = CreateOrOpenDocument<CType, VType>(model, boxElement, targetView, toolbox);
            // Null when no view could be opened, for example when boxElement is null.
            return (view as BaseView)?.OpenSpecificSheet<SType>(boxElement);
        }

        /// <summary>Creates a new document view with its controller.</summary>
        /// <typeparam name="VType">The document view type.</typeparam>
        /// <param name="boxElement">The box element for the document.</param>
        /// <param name="toolbox"> Toolbox for the diplays within the document </param>
        /// <returns>The view of the new document.</returns>
        public static VType CreateView<CType, VType>(IBoxModel model, BoxElement boxElement, Toolbox toolbox = null)
                where CType : BaseViewController, new()
                where VType : BaseView, new() {
            // Builds the view and controller but does not add them to any tabbed view; the caller
            // has to place the view.
            VType view = new VType {
                Model = model,
                BoxElement = boxElement,
                Caption = boxElement.Name,
                Toolbox = toolbox,
                Image = boxElement.getImageSmall2D(),
            };
            // The controller is created after the view's properties are set, because it receives
            // the finished view as NewController.
            view.NewController = CreateController<CType, VType>(model, view);
            view.MainViewController = MainViewController;
            return view;
        }

        private static IMainViewController MainViewController {
            get {
                // Looks up the main form by its name "MainView". The result is null when no open
                // form has that name or it is not a MainView.
                return (Application.OpenForms["MainView"] as MainView)?.Controller;
            }
        }

        private static CType CreateController<CType, VType>(IBoxModel model, VType view)
                where CType : BaseViewController, new()
                where VType : BaseView, new() {
            // The controller gets its view here, and the caller assigns it back to
            // view.NewController, so the two always point at each other.
            CType viewController = new CType {
                Model = model,
                NewView = view,
            };
            return viewController;
        }

        /// <summary>Creates a new document view and tab page with its controller.</summary>
        /// The document will be added automatically to the given tabbed desktop.
        /// <typeparam name="VType">The document view type.</typeparam>
        /// <param name="targetView">The tabbed desktop into which to place the document.</param>
        /// <returns>The view of the new document.</returns>
        private static VType CreateAndOpenDocument<CType, VType>(IBoxModel model, BoxElement boxElement, TabbedView targetView, Toolbox toolbox = null)
                where CType : BaseViewController, new()
                where VType : BaseView, new() {
            VType view = new VType {
                Model = model,
                BoxElement = boxElement,
                Caption = boxElement.Name,
                Toolbox = toolbox,
                Image = boxElement.getImageSmall2D(),
            };
            view.NewController = CreateController<CType, VType>(model, view);
            view.MainViewController = MainViewController;
            if (targetView != null) {
                //We must sort it manually, otherwise it is sorted by insertion position.
                var documents = targetView.Documents.ToList();
                documents.Add(view);

                // Reorders every open tab, not just the new one, so tab order always follows
                // BoxElementSorter no matter when a document was opened. The cast assumes every
                // document in the view is a BaseView.
                documents.Sort((b1, b2) => BoxElementSorter.Compare(((BaseView)b1).BoxElement, ((BaseView)b2).BoxElement));
                try {
                    targetView.BeginUpdate();
                    // Clearing and re-adding inside BeginUpdate/EndUpdate makes the view redraw
                    // once, after the new order is in place.
                    targetView.Documents.Clear();
                    targetView.Documents.AddRange(documents);
                    targetView.EndUpdate();
                } catch (Exception ex) {
                    // A failure here is logged and not rethrown, so the new view is still
                    // activated and returned.
                    RcLogger.Error(typeof(DocumentFactory), "Something is wrong with the dock manager state file", ex);
                }

                targetView.Controller?.Activate(view);
            }
            return view;
        }

        private static IEnumerable<VType> CreateAndOpenDocument<CType, VType>(IBoxModel model, IEnumerable<BoxElement> boxElements, TabbedView targetView, Toolbox toolbox = null)
                where CType : BaseViewController, new()
                where VType : BaseView, new() {
            IMainViewController mainViewController = MainViewController;
            Image image = null;
            List<VType> views = new List<VType>();
            foreach (BoxElement boxElement in boxElements) {
                // Only the first element's icon is fetched, and every view in the batch shares it.
                // The idea is that a batch holds elements of one kind.
                if (image == null)
                    image = boxElement.getImageSmall2D();
                VType view = new VType {
                    Model = model,
                    BoxElement = boxElement,
                    Caption = boxElement.Name,
                    Toolbox = toolbox,
                    Image = image,
                };
                view.NewController = CreateController<CType, VType>(model, view);
                view.MainViewController = mainViewController;
                // Unlike the single-element path, each view here is registered as a model
                // observer. A null model skips this step.
                model?.registerObserver(view);
                views.Add(view);
            }
            // A null targetView still returns the built views; they just are not shown.
            targetView?.Documents.AddRange(views);
            return views;
        }
    }
}
