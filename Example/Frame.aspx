<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <title>Frame</title>
</head>
<body>
    <p id="frameText">This page of the example is shown in the IFrameDialog.</p>
</body>
</html>
