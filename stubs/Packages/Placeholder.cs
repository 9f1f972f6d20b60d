namespace Lottie.Forms { }
