<%-- 论坛的替身 --%><%@ Page Inherits="Api" ContentType="application/json" %>
