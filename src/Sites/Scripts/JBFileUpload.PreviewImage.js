// Linked by FormManager.SetFileUploadPreviewImage, whose onchange calls JBImagePreview:
// shows the image chosen in the file input in the img whose id is imageId.
function JBImagePreview(input, imageId) {
    if (!input.files || !input.files[0]) return;
    var reader = new FileReader();
    reader.onload = function (e) { document.getElementById(imageId).src = e.target.result; };
    reader.readAsDataURL(input.files[0]);
}
