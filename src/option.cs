namespace OneNightYouCrazy
{
    /// <summary>
    /// An exit or action of a view: pressing button_press while camera_index lies in
    /// left_side..right_side moves to target_camera, which leads on to final_target.
    /// </summary>
    public class option
    {
        public string button_press;
        public int left_side;
        public int right_side;
        public string target_camera;
        public string final_target;

        public option(string button_press, int left_side, int right_side, string target_camera, string final_target)
        {
            this.button_press = button_press;
            this.left_side = left_side;
            this.right_side = right_side;
            this.target_camera = target_camera;
            this.final_target = final_target;
        }
    }
}
