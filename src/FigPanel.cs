using System.Windows.Forms;


namespace ypbrowser{
	public class FigPanel : Panel{


		public Button viewButtons;


		public PictureBox figPicture;
		public Label figName;

		public FigDataCollection figData;

		public int pos = 0;


		/// <summary>
		/// Only creates the controls; Form3.FigPanelAdd sizes, places and adds them.
		/// </summary>
		public FigPanel(){

			viewButtons = new Button();

			figPicture = new PictureBox();
			figName = new Label();

		}


	}
}
