<%@ Application Language="C#" Inherits="IXSALIA.TMWeb.TMWebApi.WebApiApplication" %>
