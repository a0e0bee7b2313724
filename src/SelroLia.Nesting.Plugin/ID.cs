/*
 * Integer IDs under which the plugin registers its commands and its object type icon.
 */
namespace SelroLia.Nesting.Plugin
{
	enum Commands
	{
		ShowWindow = 1,
		SelectAreasAsParts = 2,
		SelectAreasAsSheets = 3,
		ShowHelp = 4,
		AddAreaPart = 5,
		AddAreaSheet = 6
	}

	enum ObjectTypeIcons
	{
		// Project
		RenvoRo = 0
	}
}
