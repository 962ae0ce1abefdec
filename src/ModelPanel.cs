/*
 * Defines a WinForms panel that exposes, as public fields, the controls for one model entry:
 * picture, name, code, colour, colour type, product number, labels and buttons. The constructor
 * creates most of these, while pdfButtons and modelData stay null until assigned.
 */
using System.Windows.Forms;


namespace ypbrowser{
	public class ModelPanel : Panel{


		public Button viewButtons;


		public PictureBox modelPicture;
		public Label modelName;

		public TextBox modelCode;
		public Label labelModelCode;
		public TextBox modelColour;
		public Label labelModelColour;

		public TextBox modelColourType;

		public TextBox modelProductNo;
		public Label labelModelProductNo;


		public Button pdfButtons;

		public int pos = 0;

		public ModelDataCollection modelData;


		/// <summary>
		/// Only creates the controls; it does not add them to Controls or set their size or
		/// position, so they are not shown until that is done.
		/// </summary>
		public ModelPanel(){

			viewButtons = new Button();

			modelPicture = new PictureBox();
			modelName = new Label();

			modelCode = new TextBox();
			labelModelCode = new Label();
			modelColour = new TextBox();
			labelModelColour = new Label();

			modelColourType = new TextBox();

			modelProductNo = new TextBox();
			labelModelProductNo = new Label();

		}
		

	}
}
