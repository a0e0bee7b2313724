/*
 * Connects the nesting application's Project model to DOCs nesting project records on a server, in
 * both directions. Instance creates the single gateway lazily, and its constructor adds the DOCs
 * program folder from the registry to the assembly resolver. Connect must succeed before the other
 * calls, because every reference and file operation goes through the connection and file reference
 * it stores. LoadProject and LoadDataFromDOCsProject validate a stored project and turn its
 * semiproducts into parts and its blanks into sheets, depending on the nesting type. SaveProject
 * writes the first calculated result back as blank instances, layout schemes and scraps, saves the
 * project and chart files, commits, and only then deletes the objects it replaced.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelroLia.DOCs.Model;
using SelroLia.DOCs.Model.Classes;
using SelroLia.DOCs.Model.Plugins;
using SelroLia.DOCs.Model.References;
using SelroLia.DOCs.Model.References.Files;
using SelroLia.DOCs.Model.References.Nesting;
using SelroLia.DOCs.Model.References.Units;
using SelroLia.DOCs.Model.Search;
using SelroLia.DOCs.Model.Structure;
using SelroLia.Nesting.CAD;
using SelroLia.Nesting.Data;

namespace SelroLia.Nesting.DOCs
{
    public class DOCsGateway
    {
        /// <summary>
        /// Registry key under the 32-bit view of the local machine hive; DOCsEnable checks only
        /// that it exists, and the constructor reads ProgramFolder from it.
        /// </summary>
        private static string _docsRegistryPath = @"SOFTWARE\Wow6432Node\Top Systems\T-FLEX DOCs 15\Rus";
		/// <summary>
		/// Created on the first read of Instance and returned by every later read.
		/// </summary>
		private static DOCsGateway _instance;
		/// <summary>
		/// Stays null until Connect obtains a connection; the reference constructors in the load
		/// and save methods and both unit lookups all use it through Connection.
		/// </summary>
		private ServerConnection _connection;
        /// <summary>
        /// Assigned only when Connect gets a connection; the three Save*ToFileObject helpers create
        /// folders and add files through it, so they fail if Connect never succeeded.
        /// </summary>
        private FileReference _filesReference;

        private DOCsGateway()
        {
            // Adds the DOCs program folder to the assembly resolver so that the DOCs assemblies
            // can be loaded. Without the registry key (DOCsEnable false) there is no folder to add.
            using (var key = Microsoft.Win32.Registry.LocalMachine
                                 .OpenSubKey(_docsRegistryPath))
            {
                // Both a missing key and a missing ProgramFolder value give null here, and then no
                // directory is registered.
                string folder = key?.GetValue("ProgramFolder")?.ToString();
                if (folder != null)
                    AssemblyResolver.Instance.AddDirectory(folder);
            }
        }

        /// <summary>
        /// True whenever the key exists, even if ProgramFolder is absent or no server can be
        /// reached.
        /// </summary>
        public static bool DOCsEnable => Microsoft.Win32.Registry.LocalMachine
                                            .OpenSubKey(_docsRegistryPath) != null;

        public static DOCsGateway Instance
        {
            get
            {
                // Because creation is deferred to this point, the constructor's resolver
                // registration runs before any member is used through Instance.
                if (_instance == null)
                {
                    _instance = new DOCsGateway();
                }

                return _instance;
            }
        }

		public bool Connect()
        {
            // An existing ServerGateway connection is reused, so no second session is opened.
            if (ServerGateway.IsConnected)
            {
                _connection = ServerGateway.Connection;
            }
            else
            {
                // The result of Open is checked for null below, and that check decides the return
                // value.
                _connection = ServerConnection.Open (false, null);
            }

            // Если получили подключение к серверу продолжаем работу с плагином
            if (_connection != null)
            {
                // Получение доступа к модулю работы с файлами
                _filesReference =
	                _connection.ReferenceCatalog.Find(SpecialReference.Files).CreateReference() as FileReference;
                // Регистрация плагина
                ((IPluginLibrary)new SelroLia.DOCs.Nesting.PluginLibrary()).RegisterPlugin();
            }

            // Every call that gets a connection fetches the file reference again and registers the
            // plugin again.
            return _connection != null;
		}

        public ServerConnection Connection => _connection;

        

        /// <summary>
        /// This closes whatever connection Connect stored, including one borrowed from
        /// ServerGateway.
        /// </summary>
        public void Disconnect()
        {
            if (_connection != null)
            {
                _connection.Close();
            }
        }
		/// <summary>
		/// Returns null when the dialog is not closed with OK. Otherwise it returns a Project whose
		/// parts and sheets have been filled from the server.
		/// </summary>
		public Project LoadProject()
        {
            NestingProjectsReference reference = new NestingProjectsReference(Connection);

            NestingProjectObject projectObject=null;
            using (SelectProjectForm form = new SelectProjectForm())
            {
                form.Initialize(reference);
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                projectObject = form.SelectedProject;
                
            }
            // Only the type and Guid are taken from the selection; LoadDataFromDOCsProject looks
            // the object up again by this Guid and fills in the rest.
            Project proj = new Project((ProjectNestingType)projectObject.NestingType, projectObject.SystemFields.Guid);

            LoadDataFromDOCsProject(proj);

            return proj;
        }

        public void LoadDataFromDOCsProject(Project project)
        {
            // An empty Guid marks a project that was never linked to the server; the method
            // returns before the cursor or any project field changes.
            if (project.DOCsProjectGuid == Guid.Empty)
            {
                return;
            }
            // The finally block restores the arrow cursor on every path inside try, including the
            // early return when the project is not found.
            Cursor.Current = Cursors.WaitCursor;

            try
            {


                // GetReference
                NestingProjectsReference reference = new NestingProjectsReference(Connection);

                // If the Guid no longer matches a nesting project, the method returns without a
                // message and the Project stays as it was.
                NestingProjectObject projectObject = reference.Find(project.DOCsProjectGuid) as NestingProjectObject;
                if (projectObject == null)
                {
                    return;
                }

                // Validation comes before any assignment, so if a rule fails the catch shows the
                // message and the Project is left untouched.
                ValidateProject(projectObject);

                project.ProjectType = (ProjectNestingType)projectObject.NestingType;
                // The unit notation is set before the parts and sheets are built, because the file
                // imports below read it. For example, a scrap unit of mm² is reduced to mm by
                // GetLinearSizeUnit. If no unit matches, the resulting null makes this line throw,
                // and the catch handles it.
                project.Settings.UnitNotation = GetLinearSizeUnit(projectObject.ScrapSizeUnit).InternationalName;
                project.Name = projectObject.Name;

                switch (project.ProjectType)
                {
                    case ProjectNestingType.FigureCutting:

                        // In figure cutting, a semiproduct with a file becomes the shape stored in
                        // that file, and one without a file becomes a rectangle.
                        foreach (var semiproduct in projectObject.Semiproducts.OfType<SemiproductObject>())
                        {
                            PartDefinition part = null;

                            if (semiproduct.File != null)
                            {
                                // The head revision is fetched before LocalPath is read, as every
                                // file read in this class does.
                                semiproduct.File.GetHeadRevision();

                                // The extension match is exact and case-sensitive. Any other
                                // extension, such as ".GRB", leaves part null, and that
                                // semiproduct is skipped.
                                switch (Path.GetExtension(semiproduct.File.LocalPath))
                                {
                                    case ".grb":
                                        // Only the first area found in the drawing becomes the
                                        // part; any further areas are ignored.
                                        part = new SelroLia.Nesting.CAD.ImportFromFile(semiproduct.File.LocalPath, Units.GetUnit(project.Settings.UnitNotation))
                                            .ImportAreasAsParts().FirstOrDefault();
                                        break;
                                    case ".xml":
                                        part = new PartDefinition(LoadProfileFromFileObject(semiproduct.File), PartColor.Green());
                                        break;
                                }
                                // Name and Count come from the semiproduct and override whatever
                                // the import produced.
                                if (part != null)
                                {
                                    part.Name = semiproduct.Name;
                                    part.Count = semiproduct.AmountInProject;
                                }
                            }
                            else
                            {
                                // A semiproduct without a file becomes a Width × Length rectangle
                                // that already carries its name and count.
                                part = PartDefinition.CreateRectangularPart(semiproduct.Name, semiproduct.Width, semiproduct.Length, semiproduct.AmountInProject);
                            }


                            // Material is known to be non-null here, because ValidateProject
                            // rejects semiproducts without one.
                            if (part != null)
                            {
                                part.MaterialType = semiproduct.Material.ToString();
                                part.Notation = semiproduct.Denotation;
                                project.AddPart(part);
                            }


                        }


                        foreach (var blank in projectObject.Blanks.OfType<BlankObject>())
                        {
                            SheetDefinition sheet = null;
                            // A blank's file is used only when a size unit is also set; otherwise
                            // a Width × Length rectangle is built even if a file is attached. The
                            // import itself uses the project's unit notation, not SizeUnit.
                            if (blank.File != null && blank.SizeUnit != null)
                            {
                                blank.File.GetHeadRevision();
                                sheet = new SelroLia.Nesting.CAD.ImportFromFile(blank.File.LocalPath, Units.GetUnit(project.Settings.UnitNotation))
                                    .ImportAreasAsSheets().FirstOrDefault();
                            }
                            else
                            {
                                sheet = new RectangularSheet(blank.Width, blank.Length);
                            }
                            if (sheet != null)
                            {
                                sheet.Name = blank.Name;
                                sheet.Notation = blank.Denotation;
                                sheet.MaterialType = blank.Material.ToString();
                                sheet.Count = blank.Amount;

                                project.AddSheet(sheet);
                            }

                        }

                        // This value is compared with each figure rest's area when SaveProject
                        // decides which rests become scraps.
                        project.FigureParams.RestMinimalArea = projectObject.MinScrapSize;
                        break;
                    // In guillotine cutting every part and sheet is a rectangle, and files
                    // attached to semiproducts or blanks are ignored.
                    case ProjectNestingType.GuillotineCutting:

                        foreach (var semiproduct in projectObject.Semiproducts.OfType<SemiproductObject>())
                        {
                            var part = PartDefinition.CreateRectangularPart(semiproduct.Name, semiproduct.Width, semiproduct.Length, semiproduct.AmountInProject);
                            part.MaterialType = semiproduct.Material.ToString();
                            part.Notation = semiproduct.Denotation;
                            project.AddPart(part);

                        }

                        foreach (var blank in projectObject.Blanks.OfType<BlankObject>())
                        {
                            project.AddSheet(new RectangularSheet(blank.Width, blank.Length)
                            {
                                Name = blank.Name,
                                Notation = blank.Denotation,
                                MaterialType = blank.Material.ToString(),
                                Count = blank.Amount
                            });
                        }
                        // SaveProject compares this value with each guillotine rest's rectangle
                        // area.
                        project.GuillotineParams.MinBusinessWasteSize = projectObject.MinScrapSize;
                        break;
                    // In linear cutting only Length is read; Width is ignored for both parts and
                    // sheets.
                    case ProjectNestingType.LinearCutting:
                        foreach (var semiproduct in projectObject.Semiproducts.OfType<SemiproductObject>())
                        {
                            var part = PartDefinition.CreateLinearPart(semiproduct.Name, semiproduct.Length, semiproduct.AmountInProject);
                            part.MaterialType = semiproduct.Material.ToString();
                            part.Notation = semiproduct.Denotation;
                            project.AddPart(part);

                        }

                        foreach (var blank in projectObject.Blanks.OfType<BlankObject>())
                        {
                            // A bar is a linear sheet of the blank's length (a linear project takes
                            // only rectangular sheets).
                            project.AddSheet(RectangularSheet.CreateLinearSheet(blank.Name, blank.Denotation, blank.Material.ToString(), blank.Length, blank.Amount));
                        }
                        break;

                }
            }
            catch (Exception ex)
            {
                // This catch also receives validation failures. A failure partway through the
                // loops leaves the parts and sheets already added in the Project.
                MessageBox.Show("Ошибка при загрузке проекта из DOCs.\r\n" + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }

        public void SaveProject(Project proj)
        {
            NestingProjectsReference nestingProjReference = new NestingProjectsReference(Connection);
            LayoutSchemesReference layoutSchemesRef = new LayoutSchemesReference(Connection);
            BlanksInstancesReference blankInstancesRef = new BlanksInstancesReference(Connection);
            BlanksReference blankRef = new BlanksReference(Connection);
            ProjectMaterialsReference materialRef = new ProjectMaterialsReference(Connection);
            ScrapsReference scrapRef = new ScrapsReference(Connection);

            // The project is looked up before the try block. A missing object is reported inside
            // it, which routes the error through the message box.
            var projectObject = nestingProjReference.Find(proj.DOCsProjectGuid) as NestingProjectObject;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (projectObject == null)
                {
                    throw new ApplicationException("Не найден проект раскроя в T-Flex DOCs");
                }
                // Replaced objects are collected here and deleted only after EndChanges has
                // committed the project without them.
                List<ReferenceObject> objectsToDelete = new List<ReferenceObject>();
                // New and changed objects are added to the project's SaveSet in the loops below.
                projectObject.BeginChanges(true);
                projectObject.CreateSaveSet();

                // Without a result, nothing is removed or created, and the existing layout data is
                // committed unchanged.
                if (proj.HasResult())
                {
                    // ToArray takes a snapshot because RemoveLayoutScheme changes the collection
                    // being iterated. Each scheme's blank instance, its scraps and their files are
                    // queued; a blank instance shared by several schemes is queued once per
                    // scheme.
                    foreach (var ls in projectObject.LayoutSchemes.OfType<LayoutSchemeObject>().ToArray())
                    {
                        projectObject.RemoveLayoutScheme(ls);
                        objectsToDelete.Add(ls);

                        objectsToDelete.Add(ls.BlankInstance);
                        foreach (var scrap in ls.BlankInstance.Scraps.OfType<ScrapObject>())
                        {
                            objectsToDelete.Add(scrap);
                            if (scrap.File != null)
                            {
                                objectsToDelete.Add(scrap.File);
                            }
                        }
                    }
                    // Project-level scraps are unlinked as well. The Contains checks keep a scrap
                    // or file that was already queued through a blank instance from being queued
                    // twice.
                    foreach (var scrap in projectObject.Scraps.OfType<ScrapObject>().ToArray())
                    {
                        projectObject.RemoveScrap(scrap);
                        if (objectsToDelete.Contains(scrap) == false)
                        {
                            objectsToDelete.Add(scrap);
                        }
                        if (scrap.File != null && objectsToDelete.Contains(scrap.File) == false)
                        {
                            objectsToDelete.Add(scrap.File);
                        }
                    }
                    
                    // Only the first result is written, and each layout produces one new blank
                    // instance.
                    foreach (var layout in proj.Results[0].Layouts)
                    {
                        var blankInstance = blankInstancesRef.CreateReferenceObject() as BlankInstanceObject;
                        

                        // The material is matched by name with the layout's sheet material; if
                        // none matches, the instance's Material stays null.
                        var material = projectObject.Materials.Reference
                            .Find(materialRef.ParameterGroup.Parameters.Find(ProjectMaterialObject.FieldKeys.Name), ComparisonOperator.Equal, layout.SheetMaterial)
                            .OfType<ProjectMaterialObject>().FirstOrDefault();

                        var blankObj = projectObject.Blanks.Reference
                            .Find(blankRef.ParameterGroup.Parameters.Find(BlankObject.FieldKeys.Name), ComparisonOperator.Equal, layout.Sheet.Name)
                            .OfType<BlankObject>().FirstOrDefault();

                        
                        blankInstance.Material = material;
                        blankInstance.Article = blankObj.Article;
                        blankInstance.BlankNumber = layout.SheetIndex;
                        blankInstance.CUM = layout.KIM;
                        blankInstance.Denotation = blankObj.Denotation;
                        blankInstance.InventoryNumber = blankObj.InventoryNumber;
                        // For example, a sheet named Plate at index 3 gives the name "Plate #3".
                        blankInstance.Name = 
                            string.Format("{0} #{1}", layout.Sheet.Name, layout.SheetIndex);
                        projectObject.SaveSet.Add(blankInstance);
						
						// Each placed part adds one to the scheme for its (semiproduct, blank
						// instance) pair. For example, three positions of part P on one layout
						// give a single scheme with Amount 3.
						foreach (var partPos in layout.PartPositions)
                        {
                            var semiproduct = projectObject.Semiproducts.OfType<SemiproductObject>().FirstOrDefault((sp) => sp.Name == partPos.Part.Name);
                            // Only schemes created earlier in this loop can match, because
                            // blankInstance is new. The semiproduct is the first one whose name
                            // equals the part's name.
                            var layoutScheme = projectObject.LayoutSchemes.OfType<LayoutSchemeObject>().FirstOrDefault((ls) => ls.Semiproduct == semiproduct && ls.BlankInstance == blankInstance);
                            if (layoutScheme != null)
                            {
                                layoutScheme.BeginChanges(true);
                                layoutScheme.Amount += 1;
                                projectObject.SaveSet.Add(layoutScheme);
                            }
                            else
                            {
                                layoutScheme = layoutSchemesRef.CreateReferenceObject() as LayoutSchemeObject;
                                layoutScheme.BlankInstance = blankInstance;
                                layoutScheme.Semiproduct = semiproduct;
                                layoutScheme.Amount = 1;
                                layoutScheme.Name = blankInstance.Name;
                                projectObject.SaveSet.Add(layoutScheme);

                                projectObject.AddLayoutScheme(layoutScheme);
                            }
                        }

                        // A guillotine rest becomes a scrap only when its area is at least
                        // MinBusinessWasteSize. For example, with a minimum of 10000, a 100 × 50
                        // rest of area 5000 is skipped.
                        if (proj.IsGuillotineType())
                        {
                            foreach (var rest in layout.Rests.Where((rst) => rst.Rectangle.Area >= proj.GuillotineParams.MinBusinessWasteSize))
                            {
                                var scrap = scrapRef.CreateReferenceObject() as ScrapObject;
                                // Every scrap from the same sheet gets the same name.
                                scrap.Name = "ДО-" + layout.Sheet.Name;
                                scrap.BlankInstance = blankInstance;
                                // The rest's Width maps to the scrap's Width and its Height to the
                                // scrap's Length.
                                scrap.Width = rest.Rectangle.Width;
                                scrap.Length = rest.Rectangle.Height;
                                scrap.Amount = 1;
                                scrap.Area = rest.Rectangle.Area;
                                scrap.AreaUnit = GetAreaSizeUnit(projectObject.ScrapSizeUnit);
                                scrap.LinearSizeUnit = GetLinearSizeUnit(projectObject.ScrapSizeUnit);
                                // Reusable comes from the rest's own flag, which is separate from
                                // the area filter above.
                                scrap.Reusable = rest.BusinessWaste;

                                projectObject.SaveSet.Add(scrap);
                                projectObject.AddScrap(scrap);
                            }
                        }
                        else if(proj.IsFigureType())
                        {
                            // FigureRests is null on layouts calculated without rests.
                            foreach (var rest in (layout.FigureRests ?? new List<SheetFigureRest>()).Where((rst) => rst.Area >= proj.FigureParams.RestMinimalArea))
                            {
                                // Figure rests take their width and length from the profile's
                                // bounding size. Each rest's outline is saved to its own file, and
                                // GetUniqueFileNameToSave adds _1, _2 and so on, so no rest
                                // overwrites another.
                                var scrap = scrapRef.CreateReferenceObject() as ScrapObject;
                                scrap.Name = "ДО-" + layout.Sheet.Name;
                                scrap.BlankInstance = blankInstance;
                                scrap.Width = rest.RestProfile.GetSize().Width;
                                scrap.Length = rest.RestProfile.GetSize().Height;
                                scrap.Amount = 1;
                                scrap.Area = rest.RestProfile.Area;
                                scrap.AreaUnit = GetAreaSizeUnit(projectObject.ScrapSizeUnit);
                                scrap.File = SaveProfileToFileObject(rest.RestProfile, proj.Name, "ДО_" + proj.Name);

                                scrap.LinearSizeUnit = GetLinearSizeUnit(projectObject.ScrapSizeUnit);
                                scrap.Reusable = rest.BusinessWaste;

                                projectObject.SaveSet.Add(scrap);
                                projectObject.AddScrap(scrap);
                            }

                        }

                        
                    }

                    // Both files are written after all layouts. Each save picks a new unique name,
                    // so earlier files in the folder remain, and the previous project file is not
                    // queued for deletion. A failed save stores null.
                    projectObject.File = SaveProjectToFileObject(proj, proj.Name, "Проект раскроя");
                    projectObject.NestingChart = SaveProjectResultsToGrb(proj, projectObject, proj.Name, "Результат раскроя");
                }
                

                // From this point the project is committed. Any later failure in the delete loop
                // is swallowed, so it never reaches the catch below.
                projectObject.EndChanges();

                // Each item has its own try, so an item that cannot be deleted does not stop the
                // others from being processed.
                foreach (var item in objectsToDelete)
                {
                    try
                    {
                        if (item.CanDelete)
                        {
                            item.Delete();
                        }
                        else
                        {
                            // When an item cannot be deleted directly, it is handled only if its
                            // reference supports the desktop; otherwise it is left in place.
                            if (item.Reference.ParameterGroup.SupportsDesktop)
                            {
                                if (item.LockState == ReferenceObjectLockState.LockedByMe)
                                {
                                    

                                    // An object locked by the current user only has its checkout
                                    // undone; it is not checked in again.
                                    item.UndoCheckOut();
                                }
                                else if (item.LockState == ReferenceObjectLockState.LockedByOtherUser )
                                {
                                   // Another user's lock is undone, and the object is then checked
                                   // out and checked in with a removal comment.
                                   item.UndoCheckOut();

                                    SelroLia.DOCs.Model.Desktop.Desktop.CheckOut(item, true);
                                    item.CheckIn("Удален");
                                }
                                else if (item.LockState == ReferenceObjectLockState.NotLocked)
                                {
                                    SelroLia.DOCs.Model.Desktop.Desktop.CheckOut(item, true);
                                    item.CheckIn("Удален");
                                }
                                else if(item.LockState == ReferenceObjectLockState.LockedByAnotherProcess)
                                {
                                    // An object locked by another process is checked in directly,
                                    // without a new checkout.
                                    item.CheckIn("Удален");
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Changing is tested because a failure can happen before BeginChanges, and in that
                // case there is nothing to cancel. When the project was not found, projectObject
                // is null and this step is skipped.
                if (projectObject != null && projectObject.Changing)
                {
                    projectObject.CancelChanges();
                }
                MessageBox.Show("Ошибка при сохранении проекта в DOCs.\r\n" + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Throws an ApplicationException at the first rule that fails; both callers rely on the
        /// exception reaching their catch and message box.
        /// </summary>
        private void ValidateProject(NestingProjectObject projectObject)
        {
            // The stored integer must equal a defined ProjectNestingType value, because the
            // callers cast it to that enum without further checks.
            if (!Enum.GetValues(typeof(ProjectNestingType)).OfType<ProjectNestingType>().Any(ev => (int)ev == projectObject.NestingType))
            {
                throw new ApplicationException("Не определен тип раскроя проекта.");
            }

            ProjectNestingType projType = (ProjectNestingType)projectObject.NestingType;

            foreach (var semiproduct in projectObject.Semiproducts.OfType<SemiproductObject>())
            {
                // Width is required only for types other than LinearCutting and FigureCutting. Length is
                // required for every type except FigureCutting.
                if (semiproduct.Width <= 0 && projType != ProjectNestingType.LinearCutting && projType != ProjectNestingType.FigureCutting)
                {
                    throw new ApplicationException(string.Format("Не указана ширина полуфабриката '{0}'.", semiproduct));
                }
                if (semiproduct.Length <= 0 && projType != ProjectNestingType.FigureCutting)
                {
                    throw new ApplicationException(string.Format("Не указана длина полуфабриката '{0}'.", semiproduct));
                }
                // A positive amount is required for every nesting type.
                if (semiproduct.AmountInProject <= 0)
                {
                    throw new ApplicationException(string.Format("Не указано количество полуфабрикатов '{0}' в проекте.", semiproduct));
                }
                // Material is required because LoadDataFromDOCsProject calls Material.ToString()
                // on every semiproduct.
                if (semiproduct.Material == null)
                {
                    throw new ApplicationException(string.Format("Не указан материал для полуфабриката '{0}'.", semiproduct));
                }
            }

            // Only material is checked for blanks; their width, length and amount are not
            // validated.
            foreach (var blank in projectObject.Blanks.OfType<BlankObject>())
            {
                if (blank.Material == null)
                {
                    throw new ApplicationException(string.Format("Не указан материал для заготовки '{0}'.", blank));
                }
            }
        }


        /// <summary>
        /// The folder path is a fixed prefix plus the project name and is created if missing. This
        /// helper is the only one that checks the folder in. It returns null when the project file
        /// cannot be written.
        /// </summary>
        private FileObject SaveProjectToFileObject(Project proj, string projectName, string fileName)
        {
            FolderObject projectFolder = _filesReference.CreatePath(@"Файлы документов\НФТ-Раскрой\" + projectName);
			projectFolder.CheckIn("Создание");
            string tempPath = GetUniqueFileNameToSave(projectFolder, fileName, ".renvoro");

            if (proj.SaveToFile(tempPath, false))
            {
                return _filesReference.AddFile(tempPath, projectFolder);
            }

            return null;
        }

        /// <summary>
        /// Returns null when there is no result or when the export fails to save and close.
        /// </summary>
        private FileObject SaveProjectResultsToGrb(Project proj, NestingProjectObject projectObject, string projectName, string fileName)
        {
            if (proj.HasResult() == false)
            {
                return null;
            }

            ExportSettings exportSettings = new ExportSettings();
            exportSettings.GenerateInActiveDocument = false;
            // A chart template attached to the project is fetched and registered as a CAD
            // prototype, and the export then refers to it by its file name without the extension.
            if (projectObject.NestingChartTemplate != null)
            {
                projectObject.NestingChartTemplate.GetHeadRevision();
                CadPrototypesList.List.InsertFilename(projectObject.NestingChartTemplate.LocalPath);

                exportSettings.PrototypeName = Path.GetFileNameWithoutExtension(projectObject.NestingChartTemplate.LocalPath);
            }

            FolderObject projectFolder = _filesReference.CreatePath(@"Файлы документов\НФТ-Раскрой\" + projectName);
            string tempPath = GetUniqueFileNameToSave(projectFolder, fileName, ".grb");
            var entExport = new Export(exportSettings, proj.ProjectType, Units.GetUnit(proj.Settings.UnitNotation), tempPath);

            entExport.ExportProjectResults(proj);

            if (entExport.SaveAndClose())
            {
                return _filesReference.AddFile(tempPath, projectFolder);
            }

            return null;
        }

        /// <summary>
        /// Writes one profile to a uniquely named file in the project folder and adds it there; it
        /// returns null if writing fails.
        /// </summary>
        private FileObject SaveProfileToFileObject(Profile profile, string projectName, string fileName)
        {
            FolderObject projectFolder = _filesReference.CreatePath(@"Файлы документов\НФТ-Раскрой\" + projectName);
            string tempPath = GetUniqueFileNameToSave(projectFolder, fileName, ".xml");

            if (profile.SaveToFile(tempPath))
            {
                return _filesReference.AddFile(tempPath, projectFolder);
            }

            return null;
        }

        private Profile LoadProfileFromFileObject(FileObject file)
        {
            file.GetHeadRevision();
            return Profile.LoadFromFile(file.LocalPath);
        }

        /// <summary>
        /// Returns a path that does not yet exist on the local disk, without creating the file. The
        /// first pass (n = 0) tries the plain name, and later passes add _1, _2 and so on. For
        /// example, if Plan.grb exists, the result is Plan_1.grb. Only local files are checked,
        /// after the folder's head revision has been fetched.
        /// </summary>
        private string GetUniqueFileNameToSave(FolderObject subfolder, string fileName, string fileExtension)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ApplicationException("Не задано имя файла");
            }

            subfolder.GetHeadRevision();

            string tempPath;

            int n = -1;
            do
            {
                if (++n > 0)
                {
                    tempPath = Path.Combine(subfolder.LocalPath, fileName + "_" + n.ToString() + fileExtension);
                }
                else
                {
                    tempPath = Path.Combine(subfolder.LocalPath, fileName + fileExtension);
                }

            } while (File.Exists(tempPath));
            

            return tempPath ;
        }

        /// <summary>
        /// A unit whose class is already Length is returned unchanged. For any other unit, the last
        /// character of its international name is dropped and the unit with that name is looked up,
        /// so m² becomes m. The result is null when no unit matches.
        /// </summary>
        private Unit GetLinearSizeUnit(Unit unit)
        {


            if (unit.Class.Guid == UnitTypes.Keys.Length)
            {
                return unit;
            }

            string unitNotation = unit.InternationalName.Value;

            unitNotation = unitNotation.Substring(0, unitNotation.Length - 1);


            return Connection.References.Units.Find(Connection.References.Units.ParameterGroup.Parameters.Find(Unit.FieldKeys.InternationalName), unitNotation)
                    .OfType<Unit>().FirstOrDefault();
        }

        /// <summary>
        /// An area unit is returned unchanged. For any other unit, ² is appended to its
        /// international name before the lookup, so mm becomes mm², and the result is null when
        /// nothing matches.
        /// </summary>
        private Unit GetAreaSizeUnit(Unit unit)
        {
            if (unit.Class.Guid == UnitTypes.Keys.Area)
            {
                return unit;
            }

            string unitNotation = unit.InternationalName.Value;
            unitNotation += "²";

            return Connection.References.Units.Find(Connection.References.Units.ParameterGroup.Parameters.Find(Unit.FieldKeys.InternationalName), unitNotation)
                    .OfType<Unit>().FirstOrDefault();
        }
    }
}
